/*
 * Tracks a seven-day daily reward streak in PlayerPrefsEx: the last claim date, the day count, a
 * claimed flag and a money total. CheckDailyReward compares the in-memory now field with the
 * stored claim date to decide availability, and it may reset the streak. now is set to today in
 * Awake and can be shifted by the debug buttons. ApplyReward pays the current day's amount,
 * advances the day and records the claim. The static time helpers use the real clock, not now.
 */
using Assets.MainScripts;
using VALRABEX.Utils;
using System;
using UnityEngine;

namespace VALRABEX.Plugins.DailyReward
{
    public class DailyRewardScript : Singleton<DailyRewardScript>
    {
        public bool showAtStart = true;
        public bool showDebugPanel = false;

        public int[] dailyRewardWeek = { 100, 200, 300, 400, 500, 600, 700 };

        public DailyRewardUIHandler dailyRewardUIHandler;

        private DateTime NextClaimDay;
        /// <summary>
        /// Filled lazily by the instance getter through a scene search.
        /// </summary>
        private static DailyRewardScript _instance;

        public int money
        {
            get { return PlayerPrefsEx.GetInt("money", 0); }
            set { PlayerPrefsEx.SetInt("money", value); }
        }

        public static DateTime lastDailyReward
        {
            // With nothing stored this reads as today. A fresh install therefore gives a gap of 0
            // with the claimed flag unset, so the reward is available.
            get { return PlayerPrefsEx.GetDateTime("CheckDailyReward", DateTime.Today); }
            set { PlayerPrefsEx.SetDateTime("CheckDailyReward", value); }
        }
        public static DateTime nextDailyReward
        {
            get { return lastDailyReward.AddDays(1); }
        }
        public static DateTime nextCountdownStart
        {
            get { return PlayerPrefsEx.GetDateTime("nextCountdownStart", DateTime.Now); }
            set { PlayerPrefsEx.SetDateTime("nextCountdownStart", value); }
        }

        public static int rewardDaysCount
        {
            get {
                int count = PlayerPrefsEx.GetInt("CheckDailyRewardDays", 1);
                // Stored values above 7 read back as 1, so the week restarts after ApplyReward
                // stores 8.
                if (count > 7) count = 1;
                return count;
            }
            set { PlayerPrefsEx.SetInt("CheckDailyRewardDays", value); }
        }

        public static bool isDailyRewardClaimed
        {
            get { return PlayerPrefsEx.GetBool("IsDailyRewardClaimed", false); }
            set { PlayerPrefsEx.SetBool("IsDailyRewardClaimed", value); }
        }

        public static bool isDailyRewardAvaliable;
        public DateTime now;

        public static DailyRewardScript instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DailyRewardScript>();
                }
                return _instance;
            }
        }
        #region Callbacks



        protected override void Awake()
        {
            base.Awake();
            // This is midnight today, so gaps against a stored claim date are whole days unless
            // the debug hour button shifts now.
            now = DateTime.Today;
            if (dailyRewardUIHandler != null)
            {
                // A handler assigned in the inspector replaces the one the handler's own getter
                // would find by scene search.
                DailyRewardUIHandler.instance = dailyRewardUIHandler;
            }
        }

        private void Start()
        {
            if (showAtStart)
            {
                CheckAndShow();
            }

            if (Debug.isDebugBuild && showDebugPanel)
            {
                // The debug panel appears only in debug builds with showDebugPanel set.
                DailyRewardUIHandler.instance.debugPanel.SetActive(true);
            }
        }


        #endregion

        public void CheckAndShow()
        {
            if (CheckDailyReward())
            {
                DailyRewardUIHandler.instance.SetActive(true);
                DailyRewardUIHandler.instance.UpdateUI(rewardDaysCount);
            }
        }

        /// <summary>
        /// This changes stored state, so calling it twice can give different results. Traces:
        /// claimed with a gap of 1 day → available and the flag is cleared. Gap of 0 → available
        /// only if unclaimed. Gaps of 2 days, a fractional gap such as 1 hour, or a gap of 1 with
        /// the flag unset all fall to the last branch: the streak resets to day 1 and the reward is
        /// available.
        /// </summary>
        public bool CheckDailyReward()
        {
            DateTime lastCheck = lastDailyReward;
            TimeSpan dt = (now - lastCheck);
            int countDay = rewardDaysCount;

            if (dt.TotalDays == 1 && isDailyRewardClaimed)
            {
                isDailyRewardAvaliable = true;
                isDailyRewardClaimed = false;
            }
            else if (dt.TotalDays <= 0)
            {
                if(!isDailyRewardClaimed)
                {
                    isDailyRewardAvaliable = true;
                } else
                {
                    isDailyRewardAvaliable = false;
                }
            }
            else
            {
                countDay = 1;
                rewardDaysCount = countDay;
                isDailyRewardAvaliable = true;
            }
            return isDailyRewardAvaliable;
        }

        public void ApplyReward()
        {
            // Read before CheckDailyReward, which may reset the stored count to 1. The payout and
            // the new count still come from the value read here.
            int dayCount = rewardDaysCount;
            if (CheckDailyReward())
            {
                AddMoney(GetRewardCount(dayCount));
                dayCount += 1;
                // Storing now as the claim date means that tomorrow's check sees a gap of exactly
                // 1 day.
                lastDailyReward = now;
                rewardDaysCount = dayCount;
                isDailyRewardClaimed = true;
            }
        }

        public void AddMoney(int count)
        {
            money += count;
            // Both the PlayerPrefsEx total and GameManager's balance grow by the same amount.
            GameManager.Instance.AddMoney(count);
            Debug.Log("Добавлено " + count + " монет");
        }

        public int GetRewardCount(int day)
        {
            // Days 1..7 map to indices 0..6. With the default table, day 0 or below pays 100, and
            // day 9 pays 700.
            return dailyRewardWeek[Mathf.Clamp(day - 1, 0, dailyRewardWeek.Length - 1)];
        }


        #region STATIC

        /// <summary>
        /// Наступила ли наградная пора
        /// </summary>
        public static bool IsRewardAvailable()
        {
            // Compares the stored date plus one day with DateTime.Now, so shifting the now field
            // for debugging does not affect this.
            return GetTimeToReward().TotalSeconds <= 0;
        }


        /// <summary>
        /// Подсчитываем до награды
        /// </summary>
        public static bool IsCountingDown()
        {
            // True while the reward is not yet due and the countdown start has passed. An unset
            // countdown start reads as the current time, which counts as passed.
            return GetTimeToReward().TotalSeconds > 0 && GetTimeToCountdown().TotalSeconds <= 0;
        }


        public static TimeSpan GetTimeToReward()
        {
            return nextDailyReward.Subtract(DateTime.Now);
        }

        public static TimeSpan GetTimeToCountdown()
        {
            return nextCountdownStart.Subtract(DateTime.Now);
        }

        #endregion

    }
}
