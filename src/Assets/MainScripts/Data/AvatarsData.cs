#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{
    [CreateAssetMenu(fileName = "Avatars Data", menuName = "Data/AvatarsData")]
    public class AvatarsData : ScriptableObject
    {
        public AvatarPlayer[] Avatars;

        [Serializable]
        public class AvatarPlayer
        {
            public Sprite Avatar;
            public int Cost;
            public bool IsBought;
        }

        /// <summary>
        /// What the save file keeps of an avatar: no Unity objects, so BinaryFormatter can write it.
        /// </summary>
        [Serializable]
        public class AvatarsSavePlayer
        {
            public int Cost;
            public bool IsBought;

            public AvatarsSavePlayer(int cost, bool isBought)
            {
                Cost = cost;
                IsBought = isBought;
            }
        }
    }
}
