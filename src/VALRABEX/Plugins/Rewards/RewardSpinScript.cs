/*
 * Bridges the reward wheel to the game. On Start it settles which UI handler is shared,
 * initializes it and polls the ad service, enabling the spin button once an ad is ready. The drawn
 * slot is kept in itemNumber and turned into an amount through the wheel settings. AddMoney
 * credits the game and restarts the lucky-wheel timer.
 */
using Assets.MainScripts;
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;
using System;

namespace VALRABEX.Plugins.Rewards
{
    /// <summary>
    /// One wheel slot: count is the amount paid, and chance is its weight when weighted draws are
    /// on.
    /// </summary>
    [System.Serializable]
    public class RewardItem
    {
        public int count;
        public int chance;
    }
    /// <summary>
    /// Этот скрипт является фасадом для SDK Reward Spin
    /// </summary>
    public class RewardSpinScript : MonoBehaviour
    {
        #region FieldsAndProperty

      
        public bool AdsAvailable { get { return MIBEVO_Show.IncentivizedAvailable; } }


        /// <summary>
        /// Reads and writes the "money" PlayerPrefs key, which defaults to 0, and logs an error on
        /// every access.
        /// </summary>
        public int Money
        {
            get
            {
                Debug.LogError(this.GetType().Name + " используется тестовая переменная, ее нужно заменить на свою");
                return PlayerPrefs.GetInt("money", 0);                
            }
            set
            {
                Debug.LogError(this.GetType().Name + " используется тестовая переменная, ее нужно заменить на свою");
                PlayerPrefs.SetInt("money", value);
            }
        }

        /// <summary>
        /// Контроллер интерфейса
        /// </summary>
        [Header("Контроллер интерфейса")]
        public RewardSpinUIHandler rewardSpinUIHandler;
        [Header("Настройки колеса")]
        public SpinWheelSetup spinWheelSetup;
        /// <summary>
        /// Index of the drawn slot. rewardCount maps it to an amount through GetReward, which
        /// clamps out-of-range values.
        /// </summary>
        internal int itemNumber;
        internal int rewardCount
        {
            get { 
                return spinWheelSetup.GetReward(itemNumber); 
            }
        }
        private static RewardSpinScript _instance;
        public static RewardSpinScript instance
        {
            get
            {
                // Found lazily with FindObjectOfType, and stays null when the scene has no such
                // component.
                if (_instance == null)
                {
                    _instance = FindObjectOfType<RewardSpinScript>();
                }
                
                return _instance;
            }
        }
        [Header("Реклама")]
        public float delayCheck = 1f;
        #endregion

        void Awake()
        {
          
        }

        // Use this for initialization
        void Start()
        {
            // An inspector reference replaces the shared handler; otherwise this field takes
            // whatever RewardSpinUIHandler.Instance finds. Init must run after that.
            if (rewardSpinUIHandler != null)
            {
                RewardSpinUIHandler.Instance = rewardSpinUIHandler;
            }
            rewardSpinUIHandler = RewardSpinUIHandler.Instance;
            rewardSpinUIHandler.Init();
        
			StartCheckAds();
        }

        public void StartCheckAds()
        {
            StartCoroutine(CheckAds());
        }
        IEnumerator CheckAds()
        {
            WaitForSeconds wfs = new WaitForSeconds(delayCheck);
            bool _available = false;
            // Each check comes before a wait, and one more wait follows a success. With delayCheck
            // 1 and an ad ready at 2.5 s, the ad is seen at 3 s and the button turns on at about 4
            // s. The loop ends only on success, so this coroutine only ever enables the button.
            while (!_available)
            {
                _available = AdsAvailable;
                yield return wfs;
            }
            if (rewardSpinUIHandler != null)
            {
                rewardSpinUIHandler.spinBtn.interactable = _available;
            }
            else
            {
                Debug.LogError("Не указан контроллер интерфейсом для колеса фортуны!");
            }
            yield return 0;
        }

        public void ApplyReward()
        {
        }

        /// <summary>
        /// Добавить денег
        /// </summary>
        /// <param name="count">Количество денег</param>
        public void AddMoney(int count)
        {
            Singleton<GameManager>.Instance.AddMoney(count);
            Singleton<LuckyWheel>.Instance.StartLuckyTimer();
            Debug.Log("Добавлено " + count + " монет");
        }
    }
}
