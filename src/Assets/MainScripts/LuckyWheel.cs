/*
 * Counts down the lucky wheel cooldown stored in GameData.WheelTimer, one real-time second per
 * step. It keeps the cooldown counting across focus loss by saving the moment focus is lost and
 * subtracting the elapsed seconds on return. The static helpers read and write DateTime and string
 * values in PlayerPrefs and save on every write.
 */
using System.Collections;
using System.Collections.Generic;
using VALRABEX.Plugins.Rewards;
using UnityEngine;
using UnityEngine.UI;
using System;

namespace Assets.MainScripts
{
    public class LuckyWheel : Singleton<LuckyWheel>
    {
        private bool isFocus;
        
        private void Start()
        {
            // A timer below the full cooldown is resumed as it is; otherwise it is reset to
            // TimeToUseWheel and saved first. A timer that is already below zero starts a
            // coroutine that ends at once.
            if (Singleton<GameData>.Instance.WheelTimer < Singleton<GameData>.Instance.TimeToUseWheel)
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
            Singleton<GameData>.Instance.WheelTimer = Singleton<GameData>.Instance.TimeToUseWheel;
            Singleton<GameData>.Instance.Save();
            StartCoroutine(LuckyTimerTick());
        }

        private IEnumerator LuckyTimerTick()
        {
            // The timer is decremented before each wait, so a timer starting at 3 runs 2, 1, 0,
            // -1, and the loop ends once it is negative.
            while (Singleton<GameData>.Instance.WheelTimer >= 0)
            {
                Singleton<GameData>.Instance.WheelTimer--;

                yield return new WaitForSecondsRealtime(1);
            }
        }
        public static DateTime GetDateTime(string _name, DateTime _defaultValue)
        {
            // DateTime.ToString and DateTime.Parse both use the current culture, so a value saved
            // here parses back, with its fractional seconds dropped.
            return DateTime.Parse(GetString(_name, _defaultValue.ToString()));
        }

        public static void SetDateTime(string _name, DateTime _value)
        {
            SetString(_name, _value.ToString());
        }

        public static string GetString(string _name, string _defaultValue = "")
        {
            // A missing key is written with the default before reading.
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
        /// On losing focus it stores the current time. On regaining focus it subtracts the whole
        /// time elapsed since then from the timer; with no stored time nothing has elapsed.
        /// </summary>
        private void OnApplicationFocus(bool hasFocus)
        {
            isFocus = hasFocus;
            if (isFocus)
            {
                var defDateTime = GetDateTime("dateTimeWheel", DateTime.Now);

                var timeAway = DateTime.Now - defDateTime;

                // Casting TotalSeconds truncates, so 90.8 seconds away subtracts 90. A long
                // absence can push the timer well below zero, which SetTimer shows as READY!.
                Singleton<GameData>.Instance.WheelTimer -= (int)timeAway.TotalSeconds;
            }
            else
            {
                SetDateTime("dateTimeWheel", DateTime.Now);
            }
        }
    }
}
