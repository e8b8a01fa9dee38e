// Stand-in for Unity's runtime services: Time, coroutines and yield instructions, Debug,
// Application, Screen, PlayerPrefs (kept in a file), Social, and the inspector attributes.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

namespace UnityEngine
{
    public static class Time
    {
        private static double _time, _realtime;

        public static float timeScale { get; set; } = 1f;
        public static float deltaTime { get; private set; }
        public static float time { get { return (float)_time; } }
        public static float realtimeSinceStartup { get { return (float)_realtime; } }
        public static int frameCount { get; private set; }

        internal static void Advance(float frame)
        {
            frameCount++;
            deltaTime = frame * timeScale;
            _time += deltaTime;
            _realtime += frame;
        }

        internal static void Reset()
        {
            _time = _realtime = 0;
            frameCount = 0;
            deltaTime = 0;
            timeScale = 1f;
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }

    public sealed class WaitForSecondsRealtime : YieldInstruction
    {
        internal readonly float seconds;

        public WaitForSecondsRealtime(float time)
        {
            seconds = time;
        }
    }

    public sealed class WaitForEndOfFrame : YieldInstruction
    {
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour owner;
        internal readonly IEnumerator routine;
        internal bool stopped, done, endOfFrame;
        internal Coroutine waitingOn;
        private AsyncOperation _operation;
        private float _until;
        private bool _realtime;
        private int _frame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            this.owner = owner;
            this.routine = routine;
        }

        /// <summary>Takes what the coroutine yielded: what it waits for before its next step.</summary>
        internal void Wait(object yielded)
        {
            waitingOn = null;
            _operation = null;
            _realtime = false;
            _until = Time.time;
            _frame = Time.frameCount;
            switch (yielded)
            {
                case WaitForSeconds w:
                    _until = Time.time + w.seconds;
                    break;
                case WaitForSecondsRealtime w:
                    _realtime = true;
                    _until = Time.realtimeSinceStartup + w.seconds;
                    break;
                case WaitForEndOfFrame _:
                    endOfFrame = true;
                    break;
                case Coroutine c:
                    waitingOn = c;
                    break;
                case IEnumerator nested:
                    waitingOn = owner.StartCoroutine(nested);
                    break;
                case AsyncOperation operation:
                    _operation = operation;
                    break;
            }
        }

        internal bool Ready()
        {
            if (waitingOn != null) return waitingOn.done;
            if (_operation != null) return _operation.isDone;
            return Time.frameCount > _frame && (_realtime ? Time.realtimeSinceStartup : Time.time) >= _until;
        }
    }

    public class AsyncOperation : YieldInstruction
    {
        public bool isDone { get; internal set; }
        public float progress { get; internal set; }
        public bool allowSceneActivation { get; set; } = true;
    }

    public static class Debug
    {
        public static bool isDebugBuild
        {
            get
            {
                // In Unity this is true only in a Development Build. Here it depends only on the
                // UNITY_DEBUG_BUILD environment variable being "1" or "true" in any letter case.
                var value = Environment.GetEnvironmentVariable("UNITY_DEBUG_BUILD");
                return value == "1" || string.Equals(value, "true", StringComparison.OrdinalIgnoreCase);
            }
        }

        public static void Log(object message)
        {
            Console.Error.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Log(string.Format(format, args));
        }

        public static void LogWarning(object message)
        {
            Log("Warning: " + message);
        }

        public static void LogError(object message)
        {
            Log("Error: " + message);
        }
    }

    public static class Application
    {
        public static string persistentDataPath
        {
            get
            {
                var path = Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH");
                if (string.IsNullOrEmpty(path))
                    path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "unity3d", "Casino");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static string identifier
        {
            // Unity returns the application's bundle identifier from the player settings; here it
            // comes from an environment variable and is empty when that variable is unset.
            get { return Environment.GetEnvironmentVariable("UNITY_APP_IDENTIFIER") ?? ""; }
        }

        /// <summary>There is no browser: the address is printed.</summary>
        public static void OpenURL(string url)
        {
            Console.WriteLine("OpenURL: " + url);
        }
    }

    public static class SleepTimeout
    {
        public const int NeverSleep = -1;
        public const int SystemSetting = -2;
    }

    /// <summary>A fixed landscape phone screen.</summary>
    public static class Screen
    {
        public static int width { get { return 1280; } }
        public static int height { get { return 720; } }
        /// <summary>
        /// Setting this only stores the value here; in Unity it changes whether the device may dim
        /// and sleep.
        /// </summary>
        public static int sleepTimeout { get; set; } = SleepTimeout.SystemSetting;
    }

    /// <summary>Kept in a JSON file under Application.persistentDataPath; written by Save and at quit.</summary>
    public static class PlayerPrefs
    {
        private static Dictionary<string, JsonElement> _values;
        private static string _loadedFrom;

        private static string FilePath
        {
            get { return Path.Combine(Application.persistentDataPath, "PlayerPrefs.json"); }
        }

        private static Dictionary<string, JsonElement> Values
        {
            get
            {
                var path = FilePath;
                if (_values == null || _loadedFrom != path)
                {
                    _loadedFrom = path;
                    _values = File.Exists(path)
                        ? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(path))
                        : new Dictionary<string, JsonElement>();
                }
                return _values;
            }
        }

        public static bool HasKey(string key) { return Values.ContainsKey(key); }
        public static void DeleteAll() { Values.Clear(); }

        public static void SetInt(string key, int value) { Values[key] = JsonSerializer.SerializeToElement(value); }
        public static void SetFloat(string key, float value) { Values[key] = JsonSerializer.SerializeToElement((double)value); }
        public static void SetString(string key, string value) { Values[key] = JsonSerializer.SerializeToElement(value); }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number && v.TryGetInt32(out var i) ? i : defaultValue;
        }

        public static float GetFloat(string key, float defaultValue = 0f)
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.Number ? (float)v.GetDouble() : defaultValue;
        }

        public static string GetString(string key, string defaultValue = "")
        {
            return Values.TryGetValue(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : defaultValue;
        }

        public static void Save()
        {
            File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
        }
    }

    /// <summary>The platform's achievement service: it records each report and prints it.</summary>
    public static class Social
    {
        public static void ReportProgress(string achievementID, double progress, Action<bool> callback)
        {
            Console.WriteLine(string.Format(System.Globalization.CultureInfo.InvariantCulture, "Achievement reported: {0} {1}%", achievementID, progress));
            // On a real social platform the callback reports whether the report succeeded; this
            // stub always passes true.
            if (callback != null) callback(true);
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class PropertyAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Field)]
    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class HeaderAttribute : PropertyAttribute
    {
        /// <summary>
        /// Unity keeps these constructor arguments in public fields (header, tooltip, min and max);
        /// these stubs discard them.
        /// </summary>
        public HeaderAttribute(string header) { }
    }

    public sealed class TooltipAttribute : PropertyAttribute
    {
        public TooltipAttribute(string tooltip) { }
    }

    public sealed class RangeAttribute : PropertyAttribute
    {
        public RangeAttribute(float min, float max) { }
    }

    [AttributeUsage(AttributeTargets.Method)]
    public sealed class ContextMenu : Attribute
    {
        /// <summary>
        /// Unity stores the menu item name in the menuItem field; this stub discards it.
        /// </summary>
        public ContextMenu(string itemName) { }
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class CreateAssetMenuAttribute : Attribute
    {
        public string fileName { get; set; }
        public string menuName { get; set; }
    }
}
