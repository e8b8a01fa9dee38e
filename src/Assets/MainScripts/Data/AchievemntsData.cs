#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{
    public enum AchievementType
    {
        GamesPoker,
        GamesVideoPoker,
        GamesBlackJAck,
        WinFlesh,
        WinFulHouse,
        WinStreet
    }

    [CreateAssetMenu(fileName = "Achievements Data", menuName = "Data/AchievementsData")]
    public class AchievemntsData : ScriptableObject
    {
        public Achievemnt[] Achievements;

        /// <summary>
        /// Progress counts up to Cost. It holds no Unity objects, since the save file writes it with
        /// BinaryFormatter.
        /// </summary>
        [Serializable]
        public class Achievemnt
        {
            public string Name;
            public AchievementType Type;
            public int Progress;
            public int Cost;
            public int Reward;
            public bool IsGetting;
        }
    }
}
