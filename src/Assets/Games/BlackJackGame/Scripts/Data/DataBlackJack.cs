/*
 * Holds the blackjack balance and minimum bet as a singleton, loads the chip sprites, and keeps
 * Money in step with GameData when that object exists. Setting Money raises MoneyChanged. On its
 * first call, Init wires that event to push the balance into GameData.Instance.Gold, and wires
 * GameManager's AddMoneyAction to pull Gold back into Money. Without GameData, Load falls back to
 * a 3000 balance, which is also written to PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using Assets.MainScripts;
using UnityEngine;

namespace Assets.Games.BlackJackGame.Scripts.Data
{
    public class DataBlackJack : Singleton<DataBlackJack>
    {
        private long _money;

        public int MinBet = 100;

        public Sprite[] BuildSprites;

        public event Action MoneyChanged;

        public Dictionary<string, Sprite> Sprites = new Dictionary<string, Sprite>();

        private bool _loaded;

        private static Action ci;

        public long Money
        {
            get
            {
                return _money;
            }
            set
            {
                _money = value;
                // The event fires on every assignment, even an unchanged value. Once the sync
                // handlers are attached, each set writes straight through to
                // GameData.Instance.Gold.
                if (MoneyChanged != null) MoneyChanged();
            }
        }

        public void Init()
        {
            // Each visit loads the money and the table's minimum bet; the guard keeps repeated
            // calls from adding the sync handlers again, which would multiply the syncing.
            Load();
            if (_loaded) return;

            InitSprites();

            _loaded = true;

            if (GameData.Instance)
            {
                MoneyChanged += () => GameData.Instance.Gold = Money;
                GameManager.Instance.AddMoneyAction += () =>
                {
                    // Assigning Money here fires MoneyChanged, which writes the same value back to
                    // Gold.
                    DataBlackJack.Instance.Money = GameData.Instance.Gold;
                };
            }
        }

        void OnDestroy()
        {
        }


        private void InitSprites()
        {
            // Dictionary.Add throws on a duplicate key, so the map is emptied before it is filled.
            Sprites.Clear();
            Sprites.Add("5", Resources.Load<Sprite>("Chips/red_5"));
            Sprites.Add("10", Resources.Load<Sprite>("Chips/red_10"));
            Sprites.Add("25", Resources.Load<Sprite>("Chips/red_25"));
            Sprites.Add("50", Resources.Load<Sprite>("Chips/black_50"));
            Sprites.Add("100", Resources.Load<Sprite>("Chips/black_100"));
            Sprites.Add("500", Resources.Load<Sprite>("Chips/yellow_100"));
        }

        public void Save()
        {
            if (GameData.Instance)
            {
                GameData.Instance.Gold = Money;
            }
            // PlayerPrefs stores only a float here, so the long balance is converted to single
            // precision.
            PlayerPrefs.SetFloat("Credits", Convert.ToSingle(Money));
        }

        public void Load()
        {
            if (GameData.Instance)
            {
                Money = GameData.Instance.Gold;
                // MinBet comes from the Stack of the selected location, so SelectedIdLocation must
                // be a valid index into Locations.
                MinBet = GameData.Instance.LocationDataBlackJack.Locations[GameData.Instance.SelectedIdLocation].Stack;
            }
            else
            {
                LoadDefault();
            }
        }

        public void LoadDefault()
        {
            // Save then also copies this balance into GameData if one exists, although Load calls
            // this only when none does.
            Money = 3000L;
            Save();
        }
    }
}
