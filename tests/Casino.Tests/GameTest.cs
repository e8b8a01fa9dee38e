using System;
using System.Linq;
using Assets.MainScripts;
using Example;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Casino.Tests
{
    /// <summary>Runs the game as the start command does and drives it with typed commands.</summary>
    public abstract class GameTest : EngineTest
    {
        protected static GameData Data
        {
            get { return Singleton<GameData>.Instance; }
        }

        protected static void Start(string scene = null)
        {
            Scenes.Start(scene);
        }

        /// <summary>
        /// Starts a profile whose app was closed that long ago, as the mystery box and the wheel
        /// saved it, so that their countdowns do not depend on the time of day.
        /// </summary>
        protected static void StartClosedFor(TimeSpan away)
        {
            var closed = DateTime.Now - away;
            MysteryBox.SetDateTime("dateTime", closed);
            LuckyWheel.SetDateTime("dateTimeWheel", closed);
            Start();
        }

        /// <summary>Starts again on the same save folder, as a second run of the program.</summary>
        protected static void Restart(string scene = null)
        {
            Engine.Quit();
            Engine.Reset();
            Start(scene);
        }

        protected static string Do(params string[] commands)
        {
            return string.Concat(commands.Select(Host.Execute));
        }

        protected static string Text(string path)
        {
            var go = Host.Find(path);
            Assert.True(go != null, "no active object " + path);
            return go.GetComponent<Text>().text;
        }

        protected static bool Shown(string path)
        {
            return Host.Find(path) != null;
        }
    }
}
