#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{
    [CreateAssetMenu(fileName = "Lvl Data", menuName = "Data/LvlData")]
    public class LvlData : ScriptableObject
    {
        public LvlPlayer[] LevelPlayer;

        /// <summary>
        /// Cost is the exp needed to reach this level; Reward is paid when it is reached.
        /// </summary>
        [Serializable]
        public class LvlPlayer
        {
            public string Rank;
            public int Reward;
            public int Cost;
        }
    }
}
