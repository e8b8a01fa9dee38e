/*
 * Drives the daily reward panel: one star per streak day, the reward text, panel visibility with a
 * sound, and debug buttons. Button handlers call into DailyRewardScript. OnCloseClick applies the
 * reward and then hides the panel. The debug handlers rewrite the stored claim state or shift
 * DailyRewardScript.now, then redraw.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.DailyReward
{
    public class DailyRewardUIHandler : MonoBehaviour
    {
        [Header("Главная панель")]
        public GameObject panel;
        [Header("Проверочная панель")]
        public GameObject debugPanel;
        [Header("Звук")]
        public AudioSource audioSource;
        [Header("Звезды")]
        public Image[] stars;
        [Header("Заголовки")]
        public Text SubTitle;
        public Text DailyCount;
        [Header("")]
        [Tooltip("В {0} подставится цифровое значение")]
        public string subTitleValue = "CONGRATULATIONS, TODAY YOU HAVE WON {0}!";

        /// <summary>
        /// Copied from the stored day count in Start. Nothing else here changes it, so UpdateUI()
        /// without an argument always redraws the day read at Start.
        /// </summary>
        [HideInInspector]
        public int countDay = 1;
        /// <summary>
        /// Caps which star holders are switched on.
        /// </summary>
        public int countDayMax = 7;

        private static DailyRewardUIHandler _instance;
        /// <summary>
        /// The setter lets DailyRewardScript.Awake install the inspector reference. Otherwise the
        /// getter searches the scene once and caches the result.
        /// </summary>
        public static DailyRewardUIHandler instance
        {
            get
            {
                if (_instance == null)
                {
                    _instance = FindObjectOfType<DailyRewardUIHandler>();
                }
                return _instance;
            }
            set { _instance = value; }
        }

        private void Start()
        {
            countDay = DailyRewardScript.rewardDaysCount;
            UpdateUI();
        }

        public void UpdateUI()
        {
            UpdateUI(countDay);
        }

        public void UpdateUI(int day)
        {
            SetStars(day);
            if (SubTitle)
            {
                SetReward(day);
            }
        }

        public void OnClaimClick()
        {
            // Just reopens the panel when available. The check itself may reset the stored streak.
            if (DailyRewardScript.instance.CheckDailyReward())
            {
                SetActive(true);
            }
        }

        public void OnCloseClick()
        {
            // ApplyReward runs its own check, so closing when no reward is available pays nothing
            // and only hides the panel.
            DailyRewardScript.instance.ApplyReward();
            
            SetActive(false);
        }


        /// <summary>
        /// Example with 10 stars, count 3 and countDayMax 7: indices 0-2 turn on with their
        /// holders, 3-6 turn off but keep their holders as they were, and 7-9 turn off with their
        /// holders hidden. A holder at index countDayMax or above is never switched on here.
        /// </summary>
        public void SetStars(int count)
        {
            for (int i = 0; i < stars.Length; i++)
            {
                if (i < count)
                {
                    stars[i].enabled = true;
                    if (i< countDayMax)
                    {
                        stars[i].transform.parent.gameObject.SetActive(true);
                    }
                }
                else
                {
                    stars[i].enabled = false;
                    if (i >= countDayMax)
                    {
                        stars[i].transform.parent.gameObject.SetActive(false);
                    }
                }
            }
        }

        public void SetReward(int day)
        {
            int count = DailyRewardScript.instance.GetRewardCount(day);
            // UpdateUI checks only SubTitle, so DailyCount must also be assigned or this throws.
            SubTitle.text = string.Format(subTitleValue, count);
            DailyCount.text = count.ToString();
        }

        public void SetActive(bool active)
        {
            if (active)
            {
                panel.SetActive(true);
                // audioSource must be assigned. The sound plays each time the panel is shown,
                // including every successful OnClaimClick.
                audioSource.Play();
            }
            else
            {
                panel.SetActive(false);
            }
        }

        public void OnClearPrefs()
        {
            // Deletes every PlayerPrefs key for the app, not just the reward keys, and only in
            // debug builds.
            if (Debug.isDebugBuild) PlayerPrefs.DeleteAll();
        }

        public void OnResetClick()
        {
            if (Debug.isDebugBuild)
            {
                // The streak count is left untouched. With now at today, the next check sees a gap
                // of 0 with the flag unset, so the reward is available.
                DailyRewardScript.lastDailyReward = System.DateTime.Today;
                DailyRewardScript.isDailyRewardClaimed = false;
                UpdateUI();
            }
        }
        public void OnAddDayClick()
        {
            if (Debug.isDebugBuild)
            {
                // Only the in-memory now moves; nothing is saved. One press after claiming today
                // gives a gap of exactly 1 day, so the reward becomes available again.
                DailyRewardScript.instance.now = DailyRewardScript.instance.now.AddDays(1);
                UpdateUI();
            }
        }
        public void OnAddHourClick()
        {
            if (Debug.isDebugBuild)
            {
                // Makes the gap fractional: one hour after the claim date gives about 0.04 days,
                // which the check treats as a reset to day 1.
                DailyRewardScript.instance.now = DailyRewardScript.instance.now.AddHours(1);
                UpdateUI();
            }
        }
    }

}
