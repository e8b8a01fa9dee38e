/*
 * Holds the player's live state and the configuration assets in a single scene singleton. The
 * setters of Gold, Exp, Pts, the avatar id and both timers raise an event on every assignment,
 * even when the value is unchanged, so other code can follow them. Awake first lets
 * SaveDataContainer fill the fields. It then subscribes LevelUp to ExpChanged and VipUp to
 * PtsChanged, and runs LevelUp once so that a loaded Exp already past a threshold is promoted at
 * start. Level and tier tables come from the LvlData and VipData assets assigned in the inspector.
 */
#region Using Directives

using System;
using Assets.MainScripts.Data;
using UnityEngine;

#endregion

namespace Assets.MainScripts
{
    public class GameData : Singleton<GameData>
    {
		#region Player Data
		[Header("Player Data")]
        public SaveDataContainer SaveData;

        [SerializeField]
        long _gold;

        public event Action GoldChanged;
        public long Gold
        {
            get { return this._gold; }
            set
            {
				_gold = value;
			    // Every assignment is logged, including the ones made while loading.
			    Debug.Log(_gold);
                if (GoldChanged != null)
                {
                    GoldChanged();
                }
			}
        }

		[SerializeField]
        int _exp;

        public event Action ExpChanged;
        public int Exp
        {
            get { return this._exp; }
            set
            {
                _exp = value;

                if (ExpChanged != null)
                {
                    ExpChanged();
                }
            }
        }
		
		[SerializeField]
        int _pts;

        public event Action PtsChanged;
        public int Pts
        {
            get { return this._pts; }
            set
            {
				_pts = value;
                
                if (PtsChanged != null)
                {
                    PtsChanged();
                }
            }
        }

		[SerializeField]
        string _name;

        public string Name
        {
            get { return this._name; }
            set { _name = value; }
        }
		
		[SerializeField]
		string _lastName;

		public string LastName
		{
			get { return this._lastName; }
			set { _lastName = value; }
		}
		
		/// <summary>
		/// SaveDataContainer does not write Age, so it keeps its inspector value across sessions.
		/// </summary>
		[SerializeField]
		string _age;
		public string Age
		{
			get { return this._age; }
			set { _age = value; }
		}

		[SerializeField]
		int _currentLvl;
		public int CurrentLvl
		{
			get { return this._currentLvl; }
			set { _currentLvl = value; }
		}

		/// <summary>
		/// -1 means no VIP tier yet; VipUp then tests tier 0 first.
		/// </summary>
		[SerializeField] private int _currentVip = -1;

		public int CurrentVip
		{
			get { return _currentVip; }
		    set { _currentVip = value; }
		}

		[Header("Player game data")]
		public LvlData LevelPlayerData;

		public VipData VipPlayerData;

		public AvatarsData AvatarsData;

		public AchievemntsData AchievemntsData;
		#endregion

		#region Game
		[Header("Game")]
		public LocationData LocationDataVideoPokers;
		public LocationData LocationDataPoker;
		public LocationData LocationDataBlackJack;
		public LocationData LocationDataSlot;

		public int SelectedIdLocation;
        public SceneType CurrentTypeGame;
		#endregion

		#region Timers

		public System.Action TimerAction;

		/// <summary>
		/// Raised on every assignment to UsedAvatarId, including the one made while loading.
		/// </summary>
		public event System.Action UseNewAvatarAction;
		[SerializeField]	
		private int _usedAvatarId = -1;

		public int UsedAvatarId
		{
			get { return _usedAvatarId; }
			set
			{
				_usedAvatarId = value;

				if (UseNewAvatarAction != null)
				{
					UseNewAvatarAction();
				}
			}
		}

        /// <summary>
        /// TimeToUseBonus and TimeToUseWheel are plain settings. Only the backing timers below are
        /// saved and raise actions.
        /// </summary>
        [Header("Bonus")]
        public int TimeToUseBonus = 240;

        [SerializeField]
        private int _bonusTimer = 240;

	    public int BonusTimer
	    {
	        get { return _bonusTimer;}
	        set
	        {
	            _bonusTimer = value;

                if (TimerAction != null)
                {
                    TimerAction();
                }
            }
	    }

        [Header("Bonus")]
        public int TimeToUseWheel = 240;
        [SerializeField]
        private int _wheelTimer = 240;
        public int WheelTimer
        {
            get { return _wheelTimer; }
            set
            {
                _wheelTimer = value;

                if (WheelTimerAction != null)
                {
                    WheelTimerAction();
                }
            }
        }

        public System.Action WheelTimerAction;
        #endregion

        #region Bonus Box

        [Header("Bonus Box Change")]
        public int Change1;
        public int Reward1;

        public int Change2;
        public int Reward2;

        public int Change3;
        public int Reward3;

		#endregion

		/// <summary>
		/// The save file is read before LevelUp and VipUp are attached. Load sets Exp before
		/// CurrentLvl, so without this order a level check would run against the stale level.
		/// </summary>
		protected override void Awake()
		{
			base.Awake();
			SaveData.Init();
			Load();
		}

		#region Functionality

		private void Load()
		{
			ExpChanged += LevelUp;
			PtsChanged += VipUp;
            // Runs once against the loaded values, because no handler was attached while they were
            // set.
            LevelUp();
        }

		public void Save()
		{
			SaveData.Save();
		}

		public event Action LevelUpAction;

		private void LevelUp()
		{
			// The exp bars read the next level's cost, so the top level is the last but one entry.
			while (CurrentLvl < LevelPlayerData.LevelPlayer.Length - 2 && LevelPlayerData.LevelPlayer[CurrentLvl + 1].Cost < Exp)
			{
				CurrentLvl++;
				// Leftover experience is dropped rather than carried over: CurrentLvl 0, Exp 500
				// and a level-1 cost of 450 give CurrentLvl 1 and Exp 0. This assignment raises
				// ExpChanged, which re-enters LevelUp; with Exp 0 that check fails unless the next
				// cost is negative.
				Exp = 0;

				if (LevelUpAction != null)
				{
					LevelUpAction();
				}
			}
		}
        
        public event Action VipUpAction;

        private void VipUp()
        {
            // Pts is not reset, so one call can pass several tiers. With Pts 1000 and tier costs
            // 100 and 500, CurrentVip moves from -1 to 0 and then to 1. The loop stops once
            // CurrentVip reaches 10.
            while (CurrentVip < 10 && VipPlayerData.LevelPlayer[CurrentVip + 1].Cost < Pts)
            {
                CurrentVip++;
                if (VipUpAction != null)
                {
                    VipUpAction();
                }
            }
        }


		/// <summary>
		/// Clears PlayerPrefs only; the save file stays, whereas SaveDataContainer.ClearData
		/// deletes it as well.
		/// </summary>
		[ContextMenu("Clear")]
        public void ClearData()
		{
			PlayerPrefs.DeleteAll();
		}

        [HideInInspector]
        public string[] RankNames = { "Novice Player", "Small Fry", "Wild Card I", "Bronze Chip I",
            "High Card I", "Trump Card I", "Silver Chip I", "The Jack I", "Golden Chip I", "Gambler",
            "Ace of Clubs", "Light Hand", "Skilled Player", "Big Fish", "Wild Card II", "Bronze Chip II",
            "High Card II", "Trump Card II", "Silver Chip II", "The Jack II", "Golden Chip II",
            "Keen Player", "Ace of Hearts", "Good Hand", "High Roller", "Big Shot", "Wild Card III", "Bronze Chip III",
            "High Card III", "Trump Card III", "Silver Chip III", "The Jack III", "Golden Chip III",
            "Big Timer", "Ace of Diamonds", "Dab Hand", "VIP", "The Joker", "The King", "The Ace of Spades" };

		/// <summary>
		/// Editor helper that overwrites the level asset. Every entry gets the rank name at its own
		/// index, and entries from index 1 onward get rising rewards and costs.
		/// </summary>
		[ContextMenu("Z")]
	    public void Test()
	    {
            int i = 0;
            int gold = 1000;

            int exp = 450;

            foreach (var player in LevelPlayerData.LevelPlayer)
            {
                player.Rank = RankNames[i];
                if (i > 0)
                {
                    // Rewards start at 1000 and rise by 3000; costs start at 450 and rise by 150.
                    // So entry 1 gets 1000 and 450, and entry 2 gets 4000 and 600, while entry 0
                    // keeps its own values.
                    player.Reward = gold;
                    gold += 3000;

                    player.Cost = exp;
                    exp += 150;
                    
                }
                i++;
            }
        }
        #endregion
    }

}
