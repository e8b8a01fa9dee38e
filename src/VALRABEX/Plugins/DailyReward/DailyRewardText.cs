/*
 * Writes one daily reward value, chosen by currentType, into a UI Text for inspection. RunMethod
 * overrides RunOnState, whose scheduling decides when the text refreshes. Each call reads the
 * value from DailyRewardScript, either from its instance or from its static properties, and
 * formats it.
 */
using VALRABEX.Utils;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace VALRABEX.Plugins.DailyReward
{
    public class DailyRewardText : RunOnState
    {
        private Text _text;
        private TimeSpan time;

        public enum InfoType
        {
            Money, TimeToReward, TimeToCountdown,
            Now, lastDailyReward, nextDailyReward,
            nextCountdownStart, rewardDaysCount
        }

        public InfoType currentType;


        public void Awake()
        {
            base.Awake();
            // Only looked up when not already set. Without a Text component on the object,
            // RunMethod throws on _text.
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }
        }

        public override void RunMethod()
        {
            switch (currentType)
            {
                case InfoType.Money:
                    _text.text = string.Format("Money {0}", DailyRewardScript.instance.money.ToString());
                    break;
                case InfoType.TimeToReward:
                    time = DailyRewardScript.GetTimeToReward();
                    // Only Hours, Minutes and Seconds are printed, so whole days are dropped: 25
                    // hours reads 01:00:00. Negative spans, once the time has passed, print a
                    // minus sign in each part.
                    _text.text = String.Format("TimeToReward: {0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                    break;
                case InfoType.TimeToCountdown:
                    time = DailyRewardScript.GetTimeToCountdown();
                    _text.text = String.Format("TimeToCountdown: {0:00}:{1:00}:{2:00}", time.Hours, time.Minutes, time.Seconds);
                    break;
                case InfoType.Now:
                    // This is the debug-shiftable field. The date cases below read the stored
                    // values instead.
                    _text.text = string.Format("Now: {0}", DailyRewardScript.instance.now.ToString());
                    break;
                case InfoType.lastDailyReward:
                    _text.text = string.Format("lastDailyReward: {0}", DailyRewardScript.lastDailyReward.ToString());
                    break;
                case InfoType.nextDailyReward:
                    _text.text = string.Format("nextDailyReward: {0}", DailyRewardScript.nextDailyReward.ToString());
                    break;
                case InfoType.nextCountdownStart:
                    _text.text = string.Format("nextCountdownStart: {0}", DailyRewardScript.nextCountdownStart.ToString());
                    break;
                case InfoType.rewardDaysCount:
                    // Stored values above 7 show as 1, because the getter wraps them.
                    _text.text = string.Format("rewardDaysCount: {0}", DailyRewardScript.rewardDaysCount);
                    break;
                default:
                    break;
            }
        }
    }

}
