#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{
    [CreateAssetMenu(fileName = "Location Data", menuName = "Data/LocationData")]
    public class LocationData : ScriptableObject
    {
        public Location[] Locations;

        /// <summary>
        /// One table of a game. MinLevel counts from 1 and MinVipLevel from 1 (0 needs no tier).
        /// </summary>
        [Serializable]
        public class Location
        {
            public string TableName;
            public int Stack;
            public int BuyIn;
            public int MinLevel;
            public int MinVipLevel;
        }
    }
}
