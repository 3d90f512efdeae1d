/*
 * Drives whole game sessions to check how progress is saved and loaded and how configuration is
 * chosen. The save test runs one session through a start-up write, a requested write, a write held
 * by a block and a full reload. The conflict test first calls the conflict solver on edited copies
 * of one save. It then writes an older local file and restarts to see which save wins. The config
 * test runs a session from its own working folder with a remote values file, then one without. The
 * helpers read the local file or the remote save worker and edit copies of saves.
 */
using System;
using System.IO;
using System.Linq;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Config;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Config;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Logic.Core.Saves.Conflicts;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.Shared.Saves.Data;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using Xunit;

namespace Game.Tests
{
    public class SavesAndConfigTests
    {
        [Fact]
        public void Saves_WrittenLocallyAndOnline_HeldWhileBlocked_ReloadBringsBackTheSavedGame()
        {
            // A returning player past the first tutorial (that tutorial blocks saving while it runs).
            var dataDir = GameSession.PastInitialTutorial();
            // The data folder prepared past the first tutorial is reused here rather than a fresh
            // one.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var wallet = session.Get<IWallet>();
                var saveRequested = session.Get<SaveRequested>();
                var changeSaveBehaviour = session.Get<ChangeSaveBehaviour>();

                // Progress is written on SaveReady: the start-up save went to the local file and to the player's PlayFab data,
                Assert.True(session.RunUntil(() => ReadLocal(session) != null, 60), "local save not written");
                var online = ReadOnline(session);
                Assert.NotNull(online);
                // Equal finished tutorials in both copies show that the local and the online write
                // hold the same progress.
                Assert.Equal(ReadLocal(session).Get<TutorialSaveData>().FinishedTutorials, online.Get<TutorialSaveData>().FinishedTutorials);
                // and a requested save is written at once.
                wallet.Spend(1.Of<IdleCoins>(), "test");
                Amount saved = wallet.GetAmountOf(CurrencyType.IdleCoins);
                saveRequested.Dispatch(SaveType.Commit);
                Assert.True(session.RunUntil(() => CoinsIn(ReadLocal(session)) == saved, 60), "local save not written");

                // While a context blocks saving, requests wait and nothing is written; lifting the block writes what waited.
                changeSaveBehaviour.Dispatch(SaveBehaviour.Block, SaveBlockingContext.MineSwitch);
                // The last SaveTime is the marker: if it is unchanged after two seconds, nothing
                // was written while blocked.
                var lastWritten = ReadLocal(session).SaveTime;
                wallet.Add(5.Of<IdleCoins>(), "test");
                saveRequested.Dispatch(SaveType.Commit);
                session.RunSeconds(2);
                Assert.Equal(lastWritten, ReadLocal(session).SaveTime);
                changeSaveBehaviour.Dispatch(SaveBehaviour.Allow, SaveBlockingContext.MineSwitch);
                // Read after the add of 5, so the held write only matches if it includes those
                // coins.
                saved = wallet.GetAmountOf(CurrencyType.IdleCoins);
                Assert.True(session.RunUntil(() => CoinsIn(ReadLocal(session)) == saved, 60), "the held save was not written");

                // A complete reload drops what was not saved and loads the game from the save.
                changeSaveBehaviour.Dispatch(SaveBehaviour.Block, SaveBlockingContext.MineSwitch);
                // This spend is requested while the block holds, so it is never written. With 100
                // saved, the wallet drops to 98 and the reload must bring back 100.
                wallet.Spend(2.Of<IdleCoins>(), "test");
                saveRequested.Dispatch(SaveType.Commit);
                var started = false;
                // Registered before the reload is dispatched so that the start event cannot be
                // missed.
                session.Get<GameStarted>().AddOnce(() => started = true);
                session.Get<ReloadGameCompletely>().Dispatch();
                Assert.True(session.RunUntil(() => started, 3000), "the game did not start again after the reload");
                // The wallet is fetched again through the session, not taken from the variable
                // captured before the reload.
                Assert.Equal(saved, session.Get<IWallet>().GetAmountOf(CurrencyType.IdleCoins));
                Assert.Equal(3, session.Get<IMinesManager>().GetAllMines().Count);
                Assert.Equal(saved, CoinsIn(ReadLocal(session)));
            }
        }

        [Fact]
        public void Saves_ConflictKeepsTheMoreAdvancedSave_ElseTheLaterOne()
        {
            string dataDir;
            SaveModel baseSave;
            Amount online;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                Assert.True(session.RunUntil(() => ReadOnline(session) != null && ReadLocal(session) != null, 300));
                baseSave = ReadLocal(session);

                var solver = session.Get<IAutoConflictSolver>();
                // Copies of one save that differ only in time: older is 60 seconds before the base
                // and later equals it.
                var older = Copy(baseSave, -60);
                var later = Copy(baseSave, 0);
                // Same progress: the later save wins, either side; the local one on a tie.
                Assert.Same(later, solver.Solve(older, later));
                Assert.Same(later, solver.Solve(later, older));
                var tie = Copy(baseSave, 0);
                // With equal times and equal progress, the first argument is the one returned.
                Assert.Same(later, solver.Solve(later, tie));
                // More progress (a further town) wins over a later save.
                var advanced = Copy(baseSave, -3600);
                var town = advanced.Get<TownsSaveData>().Towns.OrderBy(t => t.Index).Last();
                advanced.Get<TownsSaveData>().Towns = advanced.Get<TownsSaveData>().Towns
                    .Concat(new[] { new TownSaveData { Index = town.Index + 1, Buildings = new BuildingSaveData[0] } }).ToArray();
                Assert.Same(advanced, solver.Solve(later, advanced));
                Assert.Same(advanced, solver.Solve(advanced, later));
                // A save whose progress cannot be read loses to one that can.
                var broken = Copy(baseSave, 60);
                // Dropping the Towns component leaves the progress unreadable, so this copy loses
                // even though it is the newest.
                broken.Components.Remove("Towns");
                Assert.Same(older, solver.Solve(older, broken));
                // Captured before the session closes, for comparison after the restart.
                online = CoinsIn(ReadOnline(session));
            }

            // At start-up the online save, taken later with the same progress, wins over the local one.
            var local = Copy(baseSave, -600);
            // The local file becomes ten minutes older with 7 coins. The NotEqual below makes sure
            // the loaded balance can tell the two saves apart.
            SetCoins(local, 7);
            File.WriteAllBytes(Path.Combine(dataDir, "Save.json"), SaveSerializer.Serialize(local));
            Assert.NotEqual(online, CoinsIn(local));
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                Assert.Equal(online, session.Get<IWallet>().GetAmountOf(CurrencyType.IdleCoins));
            }
        }

        [Fact]
        public void RemoteConfiguration_RemoteValuesOverrideTheShippedOnes()
        {
            // The Firebase stand-in reads Resources/FirebaseRemoteConfig.json from the working folder: a folder of the test's own.
            string previous = Directory.GetCurrentDirectory();
            // A new GUID in "N" form gives each run its own folder.
            string folder = Path.Combine(Path.GetTempPath(), "game-tests-remote-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(Path.Combine(folder, "Resources"));
            File.WriteAllText(Path.Combine(folder, "Resources", "FirebaseRemoteConfig.json"),
                "{\"double_income\": {\"UnlockLevel\": 4, \"DurationSeconds\": 600.0, \"Multiplier\": 3.0, \"GemsPrice\": 25," +
                " \"Placement\": \"DoubleIncome\", \"DoubleIncomeEverywherePlacement\": \"DoubleIncomeEverywhere\"}," +
                " \"online\": {\"AllowOfflinePlay\": false}}");
            try
            {
                // The current directory is process-wide, so the finally block restores it and
                // deletes the folder with everything in it.
                Directory.SetCurrentDirectory(folder);
                using (var session = new GameSession(Path.Combine(folder, "data")))
                {
                    var doubleIncome = session.Get<DoubleIncomeConfig>().General;
                    // Doubles are compared to 3 decimal places.
                    Assert.Equal(3.0, doubleIncome.Multiplier, 3);
                    Assert.Equal(600.0, doubleIncome.DurationSeconds, 3);
                    Assert.Equal(25, doubleIncome.GemsPrice);
                    Assert.False(session.Get<GeneralConfigs>().OnlineConfig.AllowOfflinePlay);
                    // Keys the remote source lacks keep the shipped values.
                    Assert.Equal(3, session.Get<MiningConfig>().Mines.Count());
                    Assert.Equal(3, session.Get<IMinesManager>().GetAllMines().Count);
                }
            }
            finally
            {
                Directory.SetCurrentDirectory(previous);
                Directory.Delete(folder, true);
            }

            // Without remote values the shipped ones apply.
            using (var session = new GameSession())
            {
                // The shipped duration is 14400 seconds, that is four hours.
                Assert.Equal(14400.0, session.Get<DoubleIncomeConfig>().General.DurationSeconds, 3);
                Assert.True(session.Get<GeneralConfigs>().OnlineConfig.AllowOfflinePlay);
            }
        }

        private static SaveModel ReadLocal(GameSession session)
        {
            // Null when no local file has been written yet.
            return File.Exists(session.SavePath) ? SaveSerializer.Deserialize(File.ReadAllBytes(session.SavePath)) : null;
        }

        private static SaveModel ReadOnline(GameSession session)
        {
            // The remote worker is looked up by SaveOrigin.Remote and read under the same key the
            // game saves with.
            var read = session.Binder.GetInstance<ISaveIoWorker>(SaveOrigin.Remote).Read(SaveHolder.SaveKey);
            session.RunUntil(() => read.IsCompleted, 60);
            // Null when the read has not completed within the bound.
            return read.IsCompleted ? SaveSerializer.Deserialize(read.Result) : null;
        }

        private static Amount CoinsIn(SaveModel save)
        {
            // Any missing step (no save, no wallet data, no accounts or no IdleCoins account)
            // yields default(Amount).
            var account = save?.Get<WalletSaveData>()?.Accounts?.FirstOrDefault(a => a.Type == CurrencyType.IdleCoins);
            return account == null ? default(Amount) : account.Amount;
        }

        private static void SetCoins(SaveModel save, long coins)
        {
            // First throws if the save has no IdleCoins account.
            save.Get<WalletSaveData>().Accounts.First(a => a.Type == CurrencyType.IdleCoins).Amount = coins;
        }

        private static SaveModel Copy(SaveModel save, int secondsLater)
        {
            // A serialize and deserialize round trip gives a separate copy that can be edited
            // freely. Only its time is moved, so Copy(save, -60) is one minute earlier.
            var copy = SaveSerializer.Deserialize(SaveSerializer.Serialize(save));
            copy.SaveTime = save.SaveTime.AddSeconds(secondsLater);
            return copy;
        }
    }
}
