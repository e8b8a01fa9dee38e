/*
 * Serializable gift entry pairing a sprite with its cost and a bought flag.
 */
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    [System.Serializable]
    public class Gift
    {
        public Sprite GiftSprite;
        public int Cost;
        public bool IsBought;
    }
}
