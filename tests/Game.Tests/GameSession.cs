using System;
using System.IO;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Strange.Contexts;
using Host;
using PlayFab;
using strange.extensions.context.impl;
using strange.extensions.injector.api;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>
    /// Starts the game as the host does, on a data folder of its own, and runs frames until GameStarted.
    /// </summary>
    public sealed class GameSession : IDisposable
    {
        public readonly string DataDir;
        public AppRoot Root { get; private set; }
        public IInjectionBinder Binder => ((MVCSContext) Root.context).injectionBinder;

        public GameSession(string dataDir = null, bool freshServer = true)
        {
            DataDir = dataDir ?? Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
            Environment.SetEnvironmentVariable("GAME_DATA_DIR", DataDir);
            if (freshServer) PlayFabLocalServer.Reset();
            EngineLoop.Reset();
            Root = GameHost.Start();
            EngineLoop.RunFrame();
            var started = false;
            Binder.GetInstance<GameStarted>().AddOnce(() => started = true);
            // The start-up login prompt waits for the player: the player goes on as a guest.
            RunUntil(() => started || GameHost.Click("LoginToNetworkStartupWindow.ContinueAsGuest"), 3000);
            Assert.True(RunUntil(() => started, 3000), "GameStarted was not dispatched");
        }

        public T Get<T>() => Binder.GetInstance<T>();

        public bool RunUntil(Func<bool> condition, int maxFrames = 600) => EngineLoop.RunUntil(condition, maxFrames);

        public void RunSeconds(float seconds) => EngineLoop.RunSeconds(seconds);

        /// <summary>
        /// Runs frames paced on the wall clock, for what the game times with the device clock (IDateTime),
        /// such as the save scheduler: true once the condition holds, false after the given real seconds.
        /// </summary>
        public bool RunUntilRealTime(Func<bool> condition, double realSeconds = 10)
        {
            var end = DateTime.UtcNow.AddSeconds(realSeconds);
            while (!condition())
            {
                if (DateTime.UtcNow > end) return false;
                EngineLoop.RunFrame();
                System.Threading.Thread.Sleep(10);
            }
            return true;
        }

        public string SavePath => Path.Combine(DataDir, "Save.json");

        public void Dispose()
        {
            EngineLoop.SendApplicationQuit();
            EngineLoop.Reset();
        }
    }
}
