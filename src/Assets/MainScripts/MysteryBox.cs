/*
 * Runs the mystery box cooldown in GameData.BonusTimer the same way as the wheel cooldown. A
 * coroutine lowers it once per real-time second while it is not negative, and focus changes store
 * the current time under the "dateTime" key and later subtract the seconds spent away.
 * GUIControllerMenu calls StartLuckyTimer after a box is opened, which resets and saves the full
 * cooldown.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Assets.MainScripts
{
    public class MysteryBox : Singleton<MysteryBox>
    {
        private bool isFocus;

        private void Start()
        {
            // A partly elapsed cooldown is resumed; a stored value at or above TimeToUseBonus
            // restarts the cooldown from its full duration.
            if (Singleton<GameData>.Instance.BonusTimer < Singleton<GameData>.Instance.TimeToUseBonus)
            {
                ContinueLuckyTimer();
            }
            else
            {
                StartLuckyTimer();
            }
        }

        public void ContinueLuckyTimer()
        {
            StartCoroutine(LuckyTimerTick());
        }

        public void StartLuckyTimer()
        {
            Singleton<GameData>.Instance.BonusTimer = Singleton<GameData>.Instance.TimeToUseBonus;
            // Saving right away keeps the restarted cooldown even if the app ends before the next
            // save.
            Singleton<GameData>.Instance.Save();
            StartCoroutine(LuckyTimerTick());
        }

        private IEnumerator LuckyTimerTick()
        {
            // The loop stops once BonusTimer drops below zero. WaitForSecondsRealtime keeps
            // counting while Time.timeScale is 0.
            while (Singleton<GameData>.Instance.BonusTimer >= 0)
            {
                Singleton<GameData>.Instance.BonusTimer--;

                yield return new WaitForSecondsRealtime(1);
            }
        }
        public static System.DateTime GetDateTime(string _name, System.DateTime _defaultValue)
        {
            // A missing key is first stored with the default text, then read back and parsed with
            // the current culture.
            return System.DateTime.Parse(GetString(_name, _defaultValue.ToString()));
        }

        public static void SetDateTime(string _name, System.DateTime _value)
        {
            SetString(_name, _value.ToString());
        }

        public static string GetString(string _name, string _defaultValue = "")
        {
            if (!PlayerPrefs.HasKey(_name))
                SetString(_name, _defaultValue);

            return PlayerPrefs.GetString(_name, _defaultValue);
        }

        public static void SetString(string _name, string _value)
        {
            PlayerPrefs.SetString(_name, _value);
            PlayerPrefs.Save();
        }
        
        
        /// <summary>
        /// Uses the "dateTime" key to measure time spent away; the whole difference is subtracted,
        /// and with no stored time nothing has elapsed.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            isFocus = hasFocus;
            if (isFocus)
            {
                var defDateTime = GetDateTime("dateTime", System.DateTime.Now);

                var timeAway = System.DateTime.Now - defDateTime;

                // The cast truncates partial seconds; for example, 45.9 seconds away subtracts 45.
                Singleton<GameData>.Instance.BonusTimer -= (int)timeAway.TotalSeconds;
            }
            else
            {
                SetDateTime("dateTime", System.DateTime.Now);
            }
        }
    }
}
