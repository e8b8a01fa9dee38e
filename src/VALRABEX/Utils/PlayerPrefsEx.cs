/*
 * Ints pass straight to PlayerPrefs. Bools are stored as ints. A DateTime is stored as a string of
 * its 64-bit binary form, because PlayerPrefs has no long type.
 */
using System;
using System.Globalization;
using UnityEngine;

namespace VALRABEX.Utils
{
    /// <summary>
    /// PlayerPrefs for more types: a bool is kept as 1 or 0, a DateTime as its binary value.
    /// </summary>
    public static class PlayerPrefsEx
    {
        public static int GetInt(string key, int defaultValue)
        {
            return PlayerPrefs.GetInt(key, defaultValue);
        }

        public static void SetInt(string key, int value)
        {
            PlayerPrefs.SetInt(key, value);
        }

        public static bool GetBool(string key, bool defaultValue)
        {
            // Any stored number other than 1, such as 2, reads as false.
            return PlayerPrefs.GetInt(key, defaultValue ? 1 : 0) == 1;
        }

        public static void SetBool(string key, bool value)
        {
            PlayerPrefs.SetInt(key, value ? 1 : 0);
        }

        public static DateTime GetDateTime(string key, DateTime defaultValue)
        {
            if (!PlayerPrefs.HasKey(key))
                return defaultValue;
            // Parsing with the invariant culture matches how SetDateTime wrote the string. A value
            // under this key that is not a number makes long.Parse throw.
            return DateTime.FromBinary(long.Parse(PlayerPrefs.GetString(key), CultureInfo.InvariantCulture));
        }

        public static void SetDateTime(string key, DateTime value)
        {
            // ToBinary keeps the DateTime's Kind, so FromBinary restores a Local or Utc time as
            // such.
            PlayerPrefs.SetString(key, value.ToBinary().ToString(CultureInfo.InvariantCulture));
        }
    }
}
