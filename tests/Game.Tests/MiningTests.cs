/*
 * Drives a live game session through player actions (buying, opening crates, dragging miners,
 * tapping views, clicking window buttons) and checks the mine model, the wallet and the save file
 * after each step. Each fact opens its own GameSession in a using block, so the session is
 * disposed at the end. The offline-earnings facts build a save in one session, shift its saveTime
 * back on disk, then reopen the same data directory with freshServer: true. Helpers read Save.json
 * directly, record wallet receipts through an AccountValueChanged listener, and read coin amounts,
 * so assertions compare before-and-after values rather than fixed totals.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade.Views;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Views.UI;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using Host;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MiningTests
    {
        [Fact]
        public void MinersComeInCratesMergeAndMine_TheConveyorPaysAndTapsAddMore()
        {
            // The session starts from the PastInitialTutorial state, so the first tutorial does
            // not hold the mine.
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var wallet = session.Get<IWallet>();

                // A level-1 miner bought in the shop comes in a crate; a tap on each crate opens it.
                var item = session.Get<IShop>().GetAll<MinerShopItem>().First(i => i.Id == "1.Miner.1");
                // Crates are counted before the purchase so the check is relative, and crates
                // already on the field do not upset it.
                var crates = Crates().Length;
                Assert.True(Player.Buy(session, item));
                Assert.Equal(crates + 1, Crates().Length);
                Player.OpenCrates();
                Assert.Empty(Crates());
                Assert.Contains(mine.Miners, m => m.Level == 1);
                // A merge needs two miners of the same level, so the loop buys and opens crates
                // until at least two level-1 miners exist.
                while (mine.Miners.Count(m => m.Level == 1) < 2)
                {
                    Assert.True(Player.Buy(session, item));
                    Player.OpenCrates();
                }

                // A miner dropped on another of its level merges into one of the next level.
                var dragged = mine.Miners.First(m => m.Level == 1);
                // First and Last pick different miners here only because the loop above guarantees
                // at least two of level 1.
                var target = mine.Miners.Last(m => m.Level == 1);
                var minersBefore = mine.Miners.Count;
                Player.Drag(dragged, Player.CellView(target.Cell));
                // The drop target keeps its identity and rises to level 2, while the dragged miner
                // disappears, which is why the miner count falls by exactly one.
                Assert.Equal(2, target.Level);
                Assert.Equal(2, mine.MergedMaximum);
                Assert.Equal(minersBefore - 1, mine.Miners.Count);

                // The level's first merge shows its prize (coins and gems), paid when the new miner's window closes.
                var gems = wallet.GetAmountOf(CurrencyType.Gems);
                var coinsBeforePrize = Coins(wallet);
                // The session runs three seconds before the click. Click returns a bool, and that
                // result is asserted.
                session.RunSeconds(3);
                Assert.True(GameHost.Click("MinerMergedWindow.Close"));
                // The wait is bounded by 60, and the message is reported if the gem amount never
                // rises.
                Assert.True(session.RunUntil(() => wallet.GetAmountOf(CurrencyType.Gems) > gems, 60), "the merge prize was not paid");
                Assert.Equal(gems + 4, wallet.GetAmountOf(CurrencyType.Gems));
                // A range from +250 to +260 rather than an exact +250 leaves 10 coins of slack for
                // any other coin income while the session ran.
                Assert.InRange(Coins(wallet), coinsBeforePrize + 250, coinsBeforePrize + 260);

                // Sent into the mine, it works: what it mines reaches the conveyor, which pays it into the wallet.
                Player.Drag(target, Object.FindObjectOfType<MiningZoneView>());
                Assert.True(target.IsWorking);
                Assert.Equal(new[] { target }, mine.MiningZone.Miners);
                // The conveyor is first drained to zero, so any storage seen afterwards can only
                // come from the miner just sent to work.
                Assert.True(session.RunUntil(() => mine.Conveyor.Storage == 0), "the conveyor kept what it held");
                var coins = Coins(wallet);
                var stored = 0.0;
                // The listener keeps the largest storage amount reported during the 20 seconds.
                // The conveyor can pay out and fall back to zero, so reading Storage only at the
                // end could see nothing.
                mine.Conveyor.ConveyorStorageAmountChanged.AddListener(a => stored = Math.Max(stored, (double) a));
                session.RunSeconds(20);
                Assert.True(stored > 0, "the miner brought nothing to the conveyor");
                Assert.True(Coins(wallet) > coins, "the conveyor paid nothing");

                // A tap on the mine fills the conveyor; a tap on the conveyor pays at once.
                var storage = mine.Conveyor.Storage;
                // Storage is read just before the tap, so the next assertion shows that the tap
                // alone raised it.
                Object.FindObjectOfType<MineView>().Tap();
                Assert.True(mine.Conveyor.Storage > storage);
                coins = Coins(wallet);
                // Coins are re-read right before this tap, so income from the conveyor's own
                // payouts does not count.
                Object.FindObjectOfType<ConveyorView>().Tap();
                Assert.True(Coins(wallet) > coins);
            }
        }

        [Fact]
        public void MinersAreMovedSwappedAndRecycled_AFullFieldQueuesCrates()
        {
            // This fact uses a second, independent session from the same post-tutorial state.
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                // Opening the starting crates first means the loop below counts cells holding
                // miners, not unopened crates.
                Player.OpenCrates();

                // The field is full: a crate sent with addToQueue (as the balloon bonus sends it) waits.
                while (mine.HasEmptyCells()) mine.DropCrate(new Miner(1), CrateType.Gold, CrateOrigin.Balloon);
                Player.OpenCrates();
                // A level-3 crate is dropped with addToQueue on a full field. After one frame no
                // CrateView exists, which shows it is waiting rather than placed.
                mine.DropCrate(new Miner(3), CrateType.Gold, CrateOrigin.Balloon, addToQueue: true);
                EngineLoop.RunFrame();
                Assert.Empty(Crates());

                // A recycled miner leaves its cell, and the waiting crate lands there.
                var recycled = mine.Miners[0];
                var freed = recycled.Cell;
                // Recycling goes through a confirmation window. The two frames after the Yes click
                // give the queued crate time to reach the freed cell.
                Player.Drag(recycled, Object.FindObjectOfType<MinerRecycleView>());
                Assert.True(GameHost.Click("DeleteMinerWindow.Yes"));
                EngineLoop.RunFrames(2);
                Assert.DoesNotContain(recycled, mine.Miners);
                Assert.Null(freed.Miner);
                // The freed cell now holds the queued level-3 crate, not a miner. The ?. turns a
                // missing crate into a failed equality instead of an exception.
                Assert.Equal(3, freed.Crate?.Miner.Level);
                Player.OpenCrates();
                var third = freed.Miner;
                Assert.Equal(3, third.Level);

                // A miner dropped on one of another level swaps places with it.
                var a = mine.Miners.First(m => m.Level == 1);
                // Both cells are captured before the drag, because the drag changes the Cell of
                // each miner.
                var (cellA, cellB) = (a.Cell, third.Cell);
                Player.Drag(a, Player.CellView(cellB));
                Assert.Same(cellB, a.Cell);
                Assert.Same(cellA, third.Cell);
                // Both levels are unchanged, which tells a swap apart from a merge: the two miners
                // differ in level (1 and 3).
                Assert.Equal(1, a.Level);
                Assert.Equal(3, third.Level);

                // A miner moves to an empty cell; not onto a working miner's cell.
                var worker = mine.Miners.First(m => m.Level == 1);
                // The worker keeps its Cell after it is sent into the mine; the drag below targets
                // that cell.
                Player.Drag(worker, Object.FindObjectOfType<MiningZoneView>());
                var mover = mine.Miners.First(m => m.Level == 1 && !m.IsWorking);
                var from = mover.Cell;
                Player.Drag(mover, Player.CellView(worker.Cell));
                // The mover stays in its original cell, and the worker is still level 1, so
                // dropping onto a working miner's cell neither moves nor merges.
                Assert.Same(from, mover.Cell);
                Assert.Equal(1, worker.Level);
                // Recycle is called directly, with no confirmation window, and it frees a cell
                // from an idle third miner. No crate is queued at this point, so that cell stays
                // empty for the next drag.
                mine.Recycle(mine.Miners.First(m => m != mover && m != worker && !m.IsWorking));
                var empty = mine.PurchasedCells.First(c => c.IsEmpty);
                Player.Drag(mover, Player.CellView(empty));
                Assert.Same(empty, mover.Cell);
                Assert.Same(mover, empty.Miner);
                // The move leaves the old cell with no miner, so the move is not a copy.
                Assert.Null(from.Miner);

                // A miner upgraded for gems in its free upgrade window while a crate waits on a full field: the waiting crate
                // takes the freed cell, and the upgraded miner's crate waits for the next one.
                while (mine.HasEmptyCells()) mine.DropCrate(new Miner(1), CrateType.Gold, CrateOrigin.Balloon);
                Player.OpenCrates();
                // The field is refilled, and a level-2 crate waits in the queue before the upgrade
                // starts.
                mine.DropCrate(new Miner(2), CrateType.Gold, CrateOrigin.Balloon, addToQueue: true);
                // The wallet gets 3 gems with the info "test" before the gem-paid upgrade is
                // clicked.
                session.Get<IWallet>().Add(3.Of<Gems>(), "test");
                var upgraded = mine.Miners.First(m => m.Level == 1 && !m.IsWorking);
                var upgradedCell = upgraded.Cell;
                // The upgrade window is opened directly through UiBuilder, with options naming the
                // miner and target level 4. One frame then runs so its button can be clicked.
                session.Get<UiBuilder>().CreateWindowWithOptions<FreeMinerUpgradeWindow>(
                    new FreeMinerUpgradeWindowOptions { Miner = upgraded, MinerLevelTo = 4 });
                EngineLoop.RunFrame();
                Assert.True(GameHost.Click("FreeMinerUpgradeWindow.SpendGems"));
                // The queued level-2 crate takes the cell the upgraded miner left, so the level-4
                // crate from the upgrade has to wait behind it.
                Assert.True(session.RunUntil(() => upgradedCell.Crate != null, 60), "the waiting crate did not land");
                Assert.Equal(2, upgradedCell.Crate.Miner.Level);
                var next = mine.Miners.First(m => m.Level == 1 && !m.IsWorking).Cell;
                // Recycling another idle level-1 miner frees its cell. The level-4 crate is
                // checked right after Recycle, with no frame run in between.
                mine.Recycle(next.Miner);
                Assert.Equal(4, next.Crate?.Miner.Level);
            }
        }

        [Fact]
        public void OfflineEarningsArePaidOnReturn()
        {
            // The save is made by a finished session, and only its data directory is kept.
            var dataDir = SaveWithAWorkingMiner();

            // Two hours later (the save's time moved back; the online copy is gone, so the local one is read).
            MoveSaveTimeBack(dataDir, TimeSpan.FromHours(2));
            // The save's working miner must still be the single level-2 one that
            // MergeTwoAndSendToWork sent into the mine.
            using (var session = new GameSession(dataDir, freshServer: true))
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                Assert.Equal(2, mine.Miners.Single(m => m.IsWorking).Level);
                // The window may appear only after the session has run for some time, so the check
                // polls up to the 300 limit.
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<OfflineEarningsWindow>() != null, 300), "no offline earnings window");
                var window = Object.FindObjectOfType<OfflineEarningsWindow>();
                var earned = (double) window.Earned;
                Assert.True(earned > 0);
                var expected = (double) session.Get<IOfflineEarningsCalculator>().CalculateOfflineEarningsFor(mine);
                // The window's amount must lie within 1% below and 0.01% above what the calculator
                // gives for the same mine.
                Assert.InRange(earned, expected * 0.99, expected * 1.0001);
                // The offline time text must begin with "2", matching the two hours the save time
                // was moved back.
                Assert.StartsWith("2", window.OfflineTime);
                var wallet = session.Get<IWallet>();
                var coins = Coins(wallet);
                Assert.True(GameHost.Click("OfflineEarningsWindow.Collect"));
                EngineLoop.RunFrame();
                // The third argument is xUnit's decimal precision: the new coin total must equal
                // the old total plus the shown earnings to 3 places.
                Assert.Equal(coins + earned, Coins(wallet), 3);
                Assert.Null(Object.FindObjectOfType<OfflineEarningsWindow>());
            }
        }

        [Fact]
        public void ShortAbsenceIsPaidSilently_AnIdleMineOnlyEmptiesItsConveyor()
        {
            var dataDir = SaveWithAWorkingMiner();

            // Back after two minutes (under MinimumOfflineTimeSec): paid without a window.
            MoveSaveTimeBack(dataDir, TimeSpan.FromMinutes(2));
            using (var session = new GameSession(dataDir, freshServer: true))
            {
                // The listener is attached before any frame runs, so the payment made at load is
                // recorded.
                var received = Received(session);
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                EngineLoop.RunFrames(30);
                Assert.Null(Object.FindObjectOfType<OfflineEarningsWindow>());
                // Single requires exactly one receipt tagged "offlineEarnings.silent" and throws
                // if there are none or several.
                var paid = received.Single(r => r.info == "offlineEarnings.silent").amount;
                var expected = (double) session.Get<IOfflineEarningsCalculator>().CalculateOfflineEarningsFor(mine);
                Assert.True(paid > 0);
                // The lower bound is looser here (90% of the calculator's figure) than in the
                // two-hour case.
                Assert.InRange(paid, expected * 0.9, expected * 1.0001);

                // The player takes the miner out of the mine and leaves.
                var worker = mine.Miners.Single(m => m.IsWorking);
                // The placeholder whose Miner is the worker is the one used to call it back out of
                // the mine.
                Object.FindObjectsOfType<MinerViewPlaceholder>().Single(p => p.Miner == worker).ReturnMiner();
                Assert.False(worker.IsWorking);
                EngineLoop.SendApplicationPause(true);
                // Pausing triggers a save. The poll waits until the saved cells show no working
                // miner, so the next session starts with an idle mine.
                Assert.True(session.RunUntil(() => SavedMiners(dataDir).All(m => !(bool) m["IsWorking"])), "the returned miner was not saved");
            }

            // Two hours later with nobody in the mine: the conveyor pays what it held, no more, and no window shows.
            MoveSaveTimeBack(dataDir, TimeSpan.FromHours(2));
            // LeftInConveyor is read from the first mine in the save after the time shift. It is
            // the most the next load may pay.
            var held = (double) ReadSave(dataDir)["components"]["Mines"]["Mines"][0]["LeftInConveyor"];
            using (var session = new GameSession(dataDir, freshServer: true))
            {
                var received = Received(session);
                EngineLoop.RunFrames(30);
                Assert.Null(Object.FindObjectOfType<OfflineEarningsWindow>());
                Assert.Equal(0, session.Get<IMinesManager>().GetCurrentMine().Conveyor.Storage);
                var paid = received.Single(r => r.info == "offlineEarnings").amount;
                // Payment must be positive but at most the held amount plus 1 coin of slack, so an
                // empty mine earns nothing beyond its conveyor.
                Assert.InRange(paid, 0.001, held + 1);
            }
        }

        /// <summary>
        /// The returned directory outlives the session that wrote it. Callers reopen it with a new
        /// GameSession.
        /// </summary>
        private static string SaveWithAWorkingMiner()
        {
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                MergeTwoAndSendToWork(session, mine);
                // The player leaves: the game is paused, which saves.
                EngineLoop.SendApplicationPause(true);
                Assert.True(session.RunUntil(() => SavedMiners(session.DataDir).Any(m => (bool) m["IsWorking"])), "the working miner was not saved");
                return session.DataDir;
            }
        }

        /// <summary>What the wallet receives from now on (info, amount).</summary>
        private static List<(string info, double amount)> Received(GameSession session)
        {
            // The list fills as events arrive, so callers read it after running frames. The
            // listener stays attached for the rest of the session.
            var received = new List<(string info, double amount)>();
            session.Get<AccountValueChanged>().AddListener(args =>
            {
                // Only Received transactions are kept. Spends and events without TransactionInfo
                // are skipped, and Delta is stored as a double.
                if (args.TransactionInfo?.Type == TransactionType.Received) received.Add((args.TransactionInfo.Info, (double) args.Delta));
            });
            return received;
        }

        /// <summary>
        /// Subtracting the span from saveTime makes the next load see that much time as passed
        /// since the save.
        /// </summary>
        private static void MoveSaveTimeBack(string dataDir, TimeSpan time) =>
            GameSession.EditSave(dataDir, save => save["saveTime"] = (DateTime) save["saveTime"] - time);

        /// <summary>
        /// Save.json is read and parsed afresh on every call, so each read sees the latest save on
        /// disk.
        /// </summary>
        private static JObject ReadSave(string dataDir) => JObject.Parse(File.ReadAllText(Path.Combine(dataDir, "Save.json")));

        /// <summary>
        /// These steps repeat the first fact's flow: buy until two level-1 miners exist, merge
        /// them, then send the merged miner into the mine.
        /// </summary>
        private static void MergeTwoAndSendToWork(GameSession session, Mine mine)
        {
            Player.OpenCrates();
            while (mine.Miners.Count(m => m.Level == 1) < 2)
            {
                Assert.True(Player.Buy(session, session.Get<IShop>().GetAll<MinerShopItem>().First(i => i.Id == "1.Miner.1")));
                Player.OpenCrates();
            }
            var target = mine.Miners.Last(m => m.Level == 1);
            Player.Drag(mine.Miners.First(m => m.Level == 1), Player.CellView(target.Cell));
            // The session runs one second between the merge and the drag into the mine.
            session.RunSeconds(1);
            Player.Drag(target, Object.FindObjectOfType<MiningZoneView>());
            Assert.True(target.IsWorking);
        }

        private static IEnumerable<JToken> SavedMiners(string dataDir)
        {
            // Before the first save there is no file, so an empty sequence is returned and the
            // RunUntil polls do not throw.
            if (!File.Exists(Path.Combine(dataDir, "Save.json"))) return Enumerable.Empty<JToken>();
            // Only cells with a Miner token that is neither missing nor JSON null are returned.
            // Callers then read each miner's IsWorking flag.
            return ReadSave(dataDir)["components"]["Mines"]["Mines"][0]["Cells"].Select(c => c["Miner"]).Where(m => m != null && m.Type != JTokenType.Null);
        }

        private static double Coins(IWallet wallet) => (double) wallet.GetAmountOf(CurrencyType.IdleCoins);

        /// <summary>
        /// FindObjectsOfType returns only active objects, so opened crates whose views are gone no
        /// longer count.
        /// </summary>
        private static CrateView[] Crates() => Object.FindObjectsOfType<CrateView>();
    }
}
