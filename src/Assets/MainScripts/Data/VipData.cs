/*
 * Defines an editor-created asset that holds the VIP tiers in order. GameData.CurrentVip indexes
 * LevelPlayer directly, the unlock text reads entry minVipLevel - 1, and VipUp compares each
 * tier's Cost against Pts.
 */
#region Using Directives

using System;
using UnityEngine;

#endregion

namespace Assets.MainScripts.Data
{

    [CreateAssetMenu(fileName = "VIP Data", menuName = "Data/VIPData")]
    public class VipData : ScriptableObject
    {
        public LvlVip[] LevelPlayer;

        [Serializable]
        public class LvlVip
        {
            public string Name;
            public int ChipsBonus;

            public Sprite ImageVip;
            public int Cost;
            public int BigWin;
            public bool IsUnlockChat;
            public bool IsGetting;
        }
    }
}
