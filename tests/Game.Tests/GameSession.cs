using System;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Strange.Contexts;
using Host;
using Newtonsoft.Json.Linq;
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

        /// <summary>Runs frames until the game has written its save at or after the given time (the save scheduler
        /// waits on the real clock): true once written, false after 10 real seconds.</summary>
        public bool WaitForSave(DateTime after) =>
            RunUntilRealTime(() => File.Exists(SavePath) && File.GetLastWriteTimeUtc(SavePath) >= after);

        /// <summary>Asks for a full save, as the game does when it goes to the background, and waits for the file.</summary>
        public void SaveNow()
        {
            // The file's time is compared with its last one: the file system's clock is coarser than DateTime.UtcNow.
            var before = File.GetLastWriteTimeUtc(SavePath);
            Get<SaveRequested>().Dispatch(SaveType.Full);
            Assert.True(RunUntil(() => File.GetLastWriteTimeUtc(SavePath) != before, 100), "the save was not written");
        }

        /// <summary>Runs frames until the game's task ends (at most 300); its exception, if any, is thrown.</summary>
        public void Await(Task task)
        {
            Assert.True(RunUntil(() => task.IsCompleted, 300), "task did not complete");
            task.GetAwaiter().GetResult();
        }

        /// <summary>Runs frames until the game's task ends (at most 300) and returns its result.</summary>
        public T Await<T>(Task<T> task)
        {
            Await((Task) task);
            return task.GetAwaiter().GetResult();
        }

        /// <summary>
        /// A returning player past the first tutorial (which holds miners in place and blocks saving while it runs),
        /// and past the other tutorials named: a first start, then its save with those tutorials finished, taken now
        /// (so it is the latest, the online copy included). Returns the data folder.
        /// </summary>
        public static string PastInitialTutorial(params string[] alsoFinished)
        {
            string dataDir;
            using (var first = new GameSession())
            {
                dataDir = first.DataDir;
                Assert.True(first.WaitForSave(DateTime.MinValue), "no first save");
            }
            EditSave(dataDir, save =>
            {
                save["components"]["Tutorial"]["CurrentTutorial"] = null;
                save["components"]["Tutorial"]["FinishedTutorials"] = new JArray(new[] { "Tutorial.Initial" }.Concat(alsoFinished).ToArray());
                save["saveTime"] = DateTime.UtcNow.ToString("o");
            });
            return dataDir;
        }

        /// <summary>Edits the save file of the data folder (the game is not running on it).</summary>
        public static void EditSave(string dataDir, Action<JObject> edit)
        {
            var path = Path.Combine(dataDir, "Save.json");
            var save = JObject.Parse(File.ReadAllText(path));
            edit(save);
            File.WriteAllText(path, save.ToString());
        }

        public void Dispose()
        {
            EngineLoop.SendApplicationQuit();
            EngineLoop.Reset();
        }
    }
}
