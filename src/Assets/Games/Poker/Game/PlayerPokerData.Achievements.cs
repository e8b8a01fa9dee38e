using UnityEngine;

namespace Assets.Games.Poker.Game
{
    public partial class PlayerPokerData
    {
        /// <summary>
        /// Reports a reached goal to the platform's achievement service as fully done.
        /// </summary>
        private void GetAchievement(string id)
        {
            Social.ReportProgress(id, 100.0, success => { });
        }
    }
}
