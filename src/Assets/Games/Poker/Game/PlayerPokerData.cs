/*
 * Persistent singleton for the local player's session: gold, per-hand-type win counters and the
 * chosen gift. Each counter setter calls GetAchievement with a fixed id whenever the new value is
 * at or past its threshold, so the call repeats on every later set. Awake calls LoadData, which
 * keeps the first instance alive across scene loads, destroys any duplicates, clears the gift and
 * sets Gold to the selected location's buy-in. OnDestroy converts the remaining Gold through
 * GameManager.GetChips, adds it to GameData's gold and saves.
 */
using System.Collections.Generic;
using Assets.MainScripts;
using UnityEngine;

namespace Assets.Games.Poker.Game
{
    public partial class PlayerPokerData : MonoBehaviour
    {
        /// <summary>
        /// Set by the first instance to run LoadData.
        /// </summary>
        public static PlayerPokerData Instance;
        private int _gold;
        private int _winGames;
        private int _countGames;
        public int CountPlayedCards;
        private int _winFlush;
        private int _winFullHouse;
        private int _winPair;
        private int _winStraight;
        private int _winQuads;
        private int _winStraightFlush;
        private int _winFlushRoyal;
        [Header("Gifts")]
        public List<Sprite> GiftImages;
        public int[] GiftCosts;
        public List<Gift> Gifts;
        /// <summary>
        /// -1 means no gift is in use; any other value indexes Gifts.
        /// </summary>
        private int _usedGiftId = -1;

        public int Gold
        {
            get { return _gold; }
            set
            {
                _gold = value;
                // Both gold checks are strict: exactly 20000 does not trigger the first one.
                if (_gold > 20000)
                    GetAchievement("get_20000_gold");
                if (_gold > 500000)
                    GetAchievement("get_500000_gold");
            }
        }

        public int WinGames
        {
            get { return _winGames; }
            set
            {
                _winGames = value;
                if (_winGames >= 10)
                    GetAchievement("win_10_games");
            }
        }

        public int CountGames
        {
            get { return _countGames; }
            set
            {
                _countGames = value;
                if (_countGames >= 50)
                    GetAchievement("play_50_games");
            }
        }

        public int WinFlush
        {
            get { return _winFlush; }
            set
            {
                _winFlush = value;
                if (_winFlush >= 15)
                    GetAchievement("win_15_flush");
            }
        }
        public int WinFullHouse
        {
            get { return _winFullHouse; }
            set
            {
                _winFullHouse = value;
                if (_winFullHouse >= 10)
                    GetAchievement("win_10_full_house");
            }
        }
        public int WinPair
        {
            get { return _winPair; }
            set
            {
                _winPair = value;
                if (_winPair >= 20)
                    GetAchievement("win_20_pair");
            }
        }
        public int WinStraight
        {
            get { return _winStraight; }
            set
            {
                _winStraight = value;
                if (_winStraight >= 20)
                    GetAchievement("win_20_straight");
            }
        }
        public int WinQuads
        {
            get { return _winQuads; }
            set
            {
                _winQuads = value;
                if (_winQuads >= 30)
                    GetAchievement("win_30_quads");
            }
        }
        public int WinStraightFlush
        {
            get { return _winStraightFlush; }
            set
            {
                _winStraightFlush = value;
                if (_winStraightFlush >= 10)
                    GetAchievement("win_10_straight_flush");
            }
        }
        public int WinFlushRoyal
        {
            get { return _winFlushRoyal; }
            set
            {
                _winFlushRoyal = value;
                if (_winFlushRoyal >= 10)
                    GetAchievement("win_10_flush_royal");
            }
        }

        public int UsedGiftId
        {
            get { return _usedGiftId; }
            // Only the stored id changes when no GamePokerController exists. Otherwise the local
            // player's seat shows Gifts[id] at full alpha, or the gift image is made transparent
            // for a negative id. A non-negative id must be inside Gifts.
            set
            {
                _usedGiftId = value;
                if (!GamePokerController.Instance) return;
                if (_usedGiftId >= 0)
                {
                    GamePokerController.Instance.PlayersController.Players[GamePokerController.Instance.PlayerId].GiftImage.sprite = Gifts[_usedGiftId].GiftSprite;
                    GamePokerController.Instance.PlayersController.Players[GamePokerController.Instance.PlayerId].GiftImage.color = Color.white;
                }
                else
                {
                    GamePokerController.Instance.PlayersController.Players[GamePokerController.Instance.PlayerId].GiftImage.color = new Color(1, 1, 1, 0);
                }
            }
        }

        void Awake()
        {
            LoadData();
            // Keeps the device screen from dimming while this object lives.
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
        }

        private void Initialize()
        {
            UsedGiftId = -1;
        }

        public void LoadData()
        {
            // In the first instance, the recursive call finds Instance == this, skips both
            // branches and runs the reset below.
            if (Instance == null)
            {
                DontDestroyOnLoad(gameObject);
                Instance = this;
                LoadData();
            }
            else if (Instance != this)
            {
                // A duplicate is destroyed before it resets anything, so the kept instance's state
                // survives scene loads.
                Destroy(gameObject);
                return;
            }
            UsedGiftId = -1;
            Initialize();

            // Session gold starts at the buy-in of the location picked in GameData.
            Gold = GameData.Instance.LocationDataPoker.Locations[GameData.Instance.SelectedIdLocation].BuyIn;
        }
        void OnDestroy()
        {
            // Converts and banks the session gold when this object is destroyed.
            GameData.Instance.Gold += GameManager.Instance.GetChips(Gold);
            GameData.Instance.Save();
        }

    }
}
