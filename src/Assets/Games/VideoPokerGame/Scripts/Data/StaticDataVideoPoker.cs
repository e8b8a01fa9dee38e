/*
 * Holds the shared video poker settings and state, including payout tables, bet steps, card
 * sprites and the player's money, and scores a five-card hand. Init loads the money, then once per
 * instance loads the 52 card faces and links Money to GameData gold in both directions. CheckCards
 * has CreateList copy and sort the hand from high to low value, then tests combinations from the
 * strongest down, so the first match wins; StraightCheck, FlushCheck and CountCheck all read that
 * sorted copy.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Assets.MainScripts;
using UnityEngine;

namespace Assets.Games.VideoPokerGame.Scripts.Data
{
    public class StaticDataVideoPoker : Singleton<StaticDataVideoPoker>
    {
        /// <summary>
        /// Both arrays hold nine entries, listed from the lowest hand to the highest.
        /// </summary>
        public int[] Rewards = { 1, 2, 3, 4, 6, 9, 25, 50, 250 };
        public string[] RewardsText =
        {
            "JACKS OR BETTER ",
            "TWO PAIRS ",
            "THREE OF A KIND ",
            "STRAIGHT ",
            "FLUSH ",
            "FULL HOUSE ",
            "FOUR OF A KIND",
            "STRAIGHT FLUSH",
            "ROYAL FLUSH"
        };

        public int MinBet = 500;
        public int[] BetRow = { 505, 510, 525, 550, 600, 1000 };
        public Dictionary<string, Sprite> Sprites;
        public Sprite[] CardSprites;
        public bool loaded;
        public float CardScale;
        public Sprite CardBack;
        public Vector2[] CardPosition;
        #region private
        private GameCardVideoPoker[] _cardList;

        private long _money;
        #endregion

        public void Init()
        {
            // The money is loaded on every visit; the rest runs once per instance, and the loaded
            // flag also keeps the money handlers from being added twice.
            Load();
            if (loaded) return;
            LoadCardSprites();
            Screen.sleepTimeout = SleepTimeout.NeverSleep;
            loaded = true;

            if (Singleton<GameData>.Instance)
            {
                MoneyChanged += () =>
                {
                    Singleton<GameData>.Instance.Gold = Money;
                };
                GameManager.Instance.AddMoneyAction += () =>
                {
                    Singleton<StaticDataVideoPoker>.Instance.Money = Convert.ToInt32(GameData.Instance.Gold);
                };
            }
        }

        private void LoadCardSprites()
        {
            // Faces are stored suit by suit, 13 per suit: folder i+1 and file cj go to index
            // i*13+j-1, so folder 3, file c12 lands at 37.
            CardSprites = new Sprite[52];
            for (var i = 0; i < 4; i++)
                for (var j = 1; j < 14; j++)
                    CardSprites[i*13 + j - 1] = Resources.Load<Sprite>("Cards/" + (i + 1) + "/c" + j);
            CardBack = Resources.Load<Sprite>("Cards/CardBack/Suit");
        }

        public void Save()
        {
            if (Singleton<GameData>.Instance)
                Singleton<GameData>.Instance.Gold = Money;
            PlayerPrefs.SetFloat("Credits", Money);
            PlayerPrefs.Save();
        }

        public void Load()
        {
            if (Singleton<GameData>.Instance)
                Money = Singleton<GameData>.Instance.Gold;
            else
                LoadDefault();
        }

        public void LoadDefault()
        {
            Money = 2000;
        }

        public void Clear()
        {
            PlayerPrefs.DeleteAll();
            PlayerPrefs.Save();
        }

        /// <summary>
        /// Selection sort on a copy, by Value from highest to lowest, so the caller's array keeps
        /// its order; each pass swaps the largest remaining card into place, leaving the smallest
        /// last.
        /// </summary>
        private void CreateList(GameCardVideoPoker[] Cards)
        {
            _cardList = (GameCardVideoPoker[])Cards.Clone();
            for (var i = 0; i < Cards.Length-1; i++)
            {
                var max = i;
                for (var j = i+1; j < _cardList.Length; j++)
                {
                    if (_cardList[j].Value > _cardList[max].Value)
                        max = j;
                }
                var tmp = _cardList[max];
                _cardList[max] = _cardList[i];
                _cardList[i] = tmp;
            }
        }

        public CardCombo CheckCards(GameCardVideoPoker[] Cards)
        {
            CreateList(Cards);
            var straight = StraightCheck();
            var flush = FlushCheck();
            // With the hand sorted high to low, a straight flush that starts with King (13) and
            // ends with Ace (1) is reported as royal.
            if (straight && flush)
                if (_cardList[0].Value == 13 && _cardList[_cardList.Length - 1].Value == 1)
                    return CardCombo.Flush_Royal;
                else
                    return CardCombo.Straigh_flush;

            if (CountCheck(0, 4) != 0)
                return CardCombo.Four;

            // a is the value of a three of a kind, or 0; the pair search then skips that value so
            // the triple's own cards cannot count as the pair.
            var a = CountCheck(0, 3);
            if (a != 0 && CountCheck(a, 2) != 0)
                return CardCombo.Full_house;

            if (flush)
                return CardCombo.Flush;

            if (straight)
                return CardCombo.Straight;

            if (a != 0)
                return CardCombo.Three;

            // No triple exists here, so a is a pair's value; a second pair is sought with that
            // value excluded.
            a = CountCheck(0, 2);
            if (a == 0)
                return CardCombo.None;
            if (CountCheck(a, 2) != 0)
                return CardCombo.Two_pair;

            // Only a single pair of Aces, Jacks, Queens or Kings scores; any lower pair gives
            // None.
            switch (a)
            {
                    case 1:
                        return CardCombo.Pair_aces;
                    case 11:
                        return CardCombo.Pair_jacks;
                    case 12:
                        return CardCombo.Pair_queens;
                    case 13:
                        return CardCombo.Pair_kings;
                    default:
                        return CardCombo.None;
            }
        }

        /// <summary>
        /// Each card must be one lower than the one before; the only gap allowed is at the final
        /// pair when the hand starts with King and ends with Ace, so K,Q,J,10,A breaks only between
        /// 10 and 1 and still counts.
        /// </summary>
        private bool StraightCheck()
        {
            for (var i = 0; i < _cardList.Length-1; i++)
                if (_cardList[i + 1].Value != _cardList[i].Value - 1)
                    if (_cardList.Length - 1 != i+1 || _cardList[_cardList.Length - 1].Value != 1 || _cardList[0].Value != 13)
                        return false;
            return true;
        }

        private bool FlushCheck()
        {
            for (var i = 1; i < _cardList.Length; i++)
                if (_cardList[0].Suit != _cardList[i].Suit)
                    return false;
            return true;
        }

        /// <summary>
        /// Returns the value of the first card, in sorted order, whose value occurs exactly count
        /// times, else 0; cards of disableValue never count above 1. For 9,9,5,5,5, (0,3) gives 5
        /// and (5,2) gives 9.
        /// </summary>
        private int CountCheck(int disableValue, int count)
        {
            for (var c = 0; c < _cardList.Length; c++)
            {
                var same = 1;
                same += _cardList.Where((t, j) => c != j && _cardList[c].Value == t.Value && _cardList[c].Value != disableValue).Count();
                if (same == count)
                    return _cardList[c].Value;
            }
            return 0;
        }

        public event Action MoneyChanged;
        public long Money
        {
            get { return _money; }
            // Every assignment raises MoneyChanged, even when the value is unchanged; Init's
            // handler copies it into GameData gold.
            set
            {
                _money = value;
                if (MoneyChanged != null)
                    MoneyChanged();
            }
        }
    }
}
