using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Casino.Tests
{
    /// <summary>
    /// Each test starts from an empty engine, with its own save folder and a fixed random seed.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "casino-tests-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Directory.CreateDirectory(DataPath);
            Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", DataPath);
            Environment.SetEnvironmentVariable("UNITY_DEBUG_BUILD", null);
            Engine.Reset();
            UnityEngine.Random.InitState(1);
        }

        public void Dispose()
        {
            Engine.Reset();
            Directory.Delete(DataPath, true);
        }
    }
}
