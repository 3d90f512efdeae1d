using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using Fenradex.Achievements;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Collections;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Views.Ui;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using Host;
using LanvoVel.Shared.Ui;
using Newtonsoft.Json.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class CollectionsAndAchievementsTests
    {
        [Fact]
        public void Collections()
        {
            using (var session = new GameSession())
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var collection = session.Get<IMinersCollection>();
                var newId = collection.GetMinerId(mine.Index, 2);
                Assert.False(collection.GetSetByMinerId(newId).Items.Single(item => item.Id == newId).IsOpened);

                MergeToNewLevel(session, mine, 1);

                Assert.Equal(2, mine.MergedMaximum);
                Assert.Contains(newId, collection.GetNewMiners());
                var item = collection.GetSetByMinerId(newId).Items.Single(it => it.Id == newId);
                Assert.True(item.IsOpened);
                Assert.True(item.IsNew);

                // The player opens the set in the collection window: its miners are no longer new.
                var window = session.Get<UiBuilder>().CreateWindowWithOptions<CollectionSetWindow>(
                    new CollectionSetWindowOptions { Set = collection.GetSetByMinerId(newId).Id });
                EngineLoop.RunFrame();
                Assert.Contains(window.Items.OfType<MinerSetItemViewModel>(), vm => vm.Id == newId && !vm.Closed);
                Assert.DoesNotContain(newId, collection.GetNewMiners());
                Assert.DoesNotContain(EngineLoop.Exceptions, e => e.ToString().Contains(".Collections."));
            }
        }

        [Fact]
        public void CollectionSetPrizeIsPaidOnceAndOnlyForACompletedSet()
        {
            string dataDir;
            int maxLevel;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                var collection = session.Get<IMinersCollection>();
                var wallet = session.Get<IWallet>();
                maxLevel = session.Get<MiningConfig>().MinerMaxLevel(1);
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                Assert.False(collection.GetSet("set_diggers").Completed);
                Assert.False(collection.TryCompleteSet("set_diggers"));
                Assert.False(collection.TryCompleteSet("no_such_set"));
                Assert.Equal(gems, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.True(WaitForSave(session, DateTime.MinValue), "no first save");
            }

            // A returning player who has merged up to the mine's top miner.
            var path = Path.Combine(dataDir, "Save.json");
            var save = JObject.Parse(File.ReadAllText(path));
            save["components"]["Mines"]["Mines"][0]["MergedMaximum"] = maxLevel;
            File.WriteAllText(path, save.ToString());

            using (var session = new GameSession(dataDir))
            {
                CompleteCellIndicators();
                var collection = session.Get<IMinersCollection>();
                var wallet = session.Get<IWallet>();
                // Each level of the mine shows its own miner of the collection.
                var ids = Enumerable.Range(1, maxLevel).Select(level => collection.GetMinerId(1, level)).ToList();
                Assert.Equal(maxLevel, ids.Distinct().Count());
                Assert.All(collection.GetAllSets(), set => Assert.True(set.ReadyToClaim, set.Id + " is not complete"));

                // The player claims the prize in the set's window.
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                var window = session.Get<UiBuilder>().CreateWindowWithOptions<CollectionSetWindow>(
                    new CollectionSetWindowOptions { Set = "set_diggers" });
                EngineLoop.RunFrame();
                window.Items.OfType<SetItemViewModel>().Single().Claim();
                Assert.Equal(gems + 50, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.False(window.Items.OfType<SetItemViewModel>().Single().ReadyToClaim);
                Assert.True(collection.GetSet("set_diggers").PrizeClaimed);
                Assert.False(collection.TryCompleteSet("set_diggers"));
                Assert.Equal(gems + 50, (double) wallet.GetAmountOf(CurrencyType.Gems));
            }
        }

        [Fact]
        public void Achievements()
        {
            using (var session = new GameSession())
            {
                var wallet = session.Get<IWallet>();
                var item = session.Get<IAchievements>().Items.Single(a => a.Id == "tap_conveyor");
                var completed = new List<string>();
                var claimed = new List<AchievementClaimedEventData>();
                session.Get<AchievementCompleted>().AddListener(e => completed.Add(e.Id));
                session.Get<AchievementClaimed>().AddListener(claimed.Add);
                Assert.True(item.Unlocked);
                Assert.Equal(100, item.ActionsForCurrentLevel);

                for (var i = 0; i < 99; i++) Assert.True(GameHost.Click("ConveyorView.Tap"));
                Assert.Equal(99, item.CurrentActions);
                Assert.False(item.ReadyToClaim);
                Assert.Empty(completed);
                Assert.True(GameHost.Click("ConveyorView.Tap"));
                Assert.Equal(new[] { "tap_conveyor" }, completed);
                Assert.True(item.ReadyToClaim);

                // The achievements window's claim button.
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                session.Get<AchievementClaiming>().Dispatch(item.ToEventData());
                Assert.Equal(gems + 5, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(1, item.CurrentLevel);
                Assert.Equal(5, Assert.Single(claimed).GemsReceived);
                Assert.False(item.ReadyToClaim);
                Assert.Equal(1000, item.ActionsForCurrentLevel);
            }
        }

        [Fact]
        public void AchievementClaimPaysOnlyAFinishedLevelAndProgressSurvivesARestart()
        {
            var dataDir = PastInitialTutorial();
            using (var session = new GameSession(dataDir))
            {
                var wallet = session.Get<IWallet>();
                var items = session.Get<IAchievements>().Items;
                var claiming = session.Get<AchievementClaiming>();
                var claimed = 0;
                session.Get<AchievementClaimed>().AddListener(e => claimed++);
                double gems = wallet.GetAmountOf(CurrencyType.Gems);

                var tapMine = items.Single(a => a.Id == "tap_mine");
                claiming.Dispatch(tapMine.ToEventData());
                claiming.Dispatch(new AchievementEventData { Id = "no_such_achievement" });
                Assert.Equal(0, tapMine.CurrentLevel);

                var tapConveyor = items.Single(a => a.Id == "tap_conveyor");
                for (var i = 0; i < 102; i++) GameHost.Click("ConveyorView.Tap");
                Assert.Equal(100, tapConveyor.CurrentActions);
                claiming.Dispatch(tapConveyor.ToEventData());
                claiming.Dispatch(tapConveyor.ToEventData());
                Assert.Equal(1, claimed);
                Assert.Equal(gems + 5, (double) wallet.GetAmountOf(CurrencyType.Gems));
                // The next level starts from the claimed level's taps.
                Assert.Equal(100, tapConveyor.CurrentActions);

                var tappedAt = DateTime.UtcNow;
                GameHost.Click("ConveyorView.Tap");
                Assert.True(WaitForSave(session, tappedAt), "the progress was not saved");
            }

            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var tapConveyor = session.Get<IAchievements>().Items.Single(a => a.Id == "tap_conveyor");
                Assert.Equal(1, tapConveyor.CurrentLevel);
                Assert.Equal(101, tapConveyor.CurrentActions);
                GameHost.Click("ConveyorView.Tap");
                Assert.Equal(102, tapConveyor.CurrentActions);
            }
        }

        /// <summary>
        /// A returning player past the first tutorial, which blocks saving while it runs: the first start's save
        /// with the tutorial marked done.
        /// </summary>
        private static string PastInitialTutorial()
        {
            string dataDir;
            using (var first = new GameSession())
            {
                dataDir = first.DataDir;
                Assert.True(WaitForSave(first, DateTime.MinValue), "no first save");
            }
            var path = Path.Combine(dataDir, "Save.json");
            var save = JObject.Parse(File.ReadAllText(path));
            save["components"]["Tutorial"]["CurrentTutorial"] = null;
            save["components"]["Tutorial"]["FinishedTutorials"] = new JArray("Tutorial.Initial");
            File.WriteAllText(path, save.ToString());
            return dataDir;
        }

        /// <summary>The save scheduler waits on the real clock, so this runs frames for up to 10 real seconds.</summary>
        private static bool WaitForSave(GameSession session, DateTime after)
        {
            var watch = Stopwatch.StartNew();
            while (watch.Elapsed < TimeSpan.FromSeconds(10))
            {
                if (File.Exists(session.SavePath) && File.GetLastWriteTimeUtc(session.SavePath) >= after) return true;
                session.RunUntil(() => false, 1);
                Thread.Sleep(5);
            }
            return false;
        }

        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;

        /// <summary>
        /// What the Game scene's cells hold and the host's blank scene lacks (as MiningTests, reported to the lead):
        /// the cells' selection frames (CanvasGroup) that a merge fades out, and the merge effects of the mine's effects data.
        /// </summary>
        private static void CompleteMineField()
        {
            foreach (var cell in Object.FindObjectsOfType<MineCellView>())
            {
                var select = (GameObject) typeof(MineCellView).GetField("select", Fields).GetValue(cell);
                if (select.GetComponent<CanvasGroup>() == null) select.AddComponent<CanvasGroup>();
            }
            var fx = Object.FindObjectOfType<MineFxProvider>();
            if (fx.Data == null)
            {
                var data = ScriptableObject.CreateInstance<MineFxData>();
                data.DropMinerFxPrefab = new GameObject("DropMinerFx");
                data.DropMinerHappyFxPrefab = new GameObject("DropMinerHappyFx");
                data.MergeFxPrefab = new GameObject("MergeFx");
                data.MergeHappyFxPrefab = new GameObject("MergeHappyFx");
                typeof(MineFxProvider).GetField("data", Fields).SetValue(fx, data);
            }
        }

        /// <summary>
        /// Host scene gap (as ServicesTests, reported): the cells' purchase indicators carry no arrow (a PrefabProxy)
        /// that their wallet listener sets, so any wallet change throws once a cell is offered for sale.
        /// </summary>
        private static void CompleteCellIndicators()
        {
            foreach (var indicator in Object.FindObjectsOfType<PurchaseCellIndicator>(true))
            {
                var arrow = typeof(PurchaseCellIndicator).GetField("upgradeArrow", Fields);
                if (arrow.GetValue(indicator) != null) continue;
                var proxy = new GameObject("upgradeArrow").AddComponent<PrefabProxy>();
                typeof(PrefabProxy).GetField("prefab", Fields).SetValue(proxy, new GameObject("arrow"));
                proxy.transform.SetParent(indicator.transform, false);
                arrow.SetValue(indicator, proxy);
            }
        }

        /// <summary>The player drags a miner onto another of the same level, then closes the window showing the new miner.</summary>
        private static void MergeToNewLevel(GameSession session, Mine mine, int level)
        {
            CompleteMineField();
            var appeared = false;
            session.Get<MergedMinerAppeared>().AddOnce(() => appeared = true);
            var cells = mine.PurchasedCells.Where(c => c.IsEmpty).Take(2).ToList();
            Assert.Equal(2, cells.Count);
            var dragged = mine.PlaceMiner(level, cells[0].Id);
            var target = mine.PlaceMiner(level, cells[1].Id);
            session.RunSeconds(0.2f);
            session.Get<TryMoveMinerToCell>().Dispatch(dragged, target.Cell);
            Assert.Equal(level + 1, target.Level);
            Assert.True(session.RunUntil(() => appeared, 300), "the merged miner did not appear " + (Object.FindObjectOfType<MinerMergedWindow>() != null) + string.Join("\n", EngineLoop.Exceptions));
            Assert.True(GameHost.Click("MinerMergedWindow.Close"));
            session.RunUntil(() => Object.FindObjectOfType<MinerMergedWindow>() == null, 60);
            // The merged miner leaves the field free for the next merge.
            mine.Recycle(target);
        }

    }
}
