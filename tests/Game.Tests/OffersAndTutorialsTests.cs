using System;
using System.IO;
using System.Linq;
using System.Reflection;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Subscription.Logic;
using Fenradex.SpecialOffers.Logic;
using Fenradex.StarterPack.Views.Windows;
using GalraLio.Core.Shop.Store;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Tutorial;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Leaderboards.Tutorial;
using GalraLio.PowerMiners.Leaderboards.View;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.PowerMiners.Tutorial.Views.Windows;
using GalraLio.Shared.Core;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using Host;
using LanvoVel.Shared.Ui;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 21 (offers) and 22 (tutorials).</summary>
    public class OffersAndTutorialsTests
    {
        private const BindingFlags Fields = BindingFlags.Instance | BindingFlags.NonPublic;
        /// <summary>A returning player who has done the first tutorial (and the others named).</summary>
        internal static GameSession StartPastInitialTutorial(params string[] alsoFinished)
        {
            // Shop offers may come free by chance: the same draw each run.
            UnityEngine.Random.InitState(7);
            string dataDir;
            using (var first = new GameSession()) dataDir = first.DataDir;
            var path = Path.Combine(dataDir, "Save.json");
            var save = JObject.Parse(File.ReadAllText(path));
            save["components"]["Tutorial"]["CurrentTutorial"] = null;
            save["components"]["Tutorial"]["FinishedTutorials"] = new JArray(new[] { "Tutorial.Initial" }.Concat(alsoFinished).ToArray());
            File.WriteAllText(path, save.ToString());
            var session = new GameSession(dataDir);
            CompleteMineScene();
            return session;
        }

        /// <summary>What the Game scene holds and the host's blank one lacks: the cells' selection frames carry a
        /// CanvasGroup and the mine's effects provider its effects.</summary>
        internal static void CompleteMineScene()
        {
            foreach (var cellView in Object.FindObjectsOfType<MineCellView>())
            {
                var select = (GameObject) typeof(MineCellView).GetField("select", Fields).GetValue(cellView);
                if (select != null && select.GetComponent<CanvasGroup>() == null) select.AddComponent<CanvasGroup>();
            }
            var fx = Object.FindObjectOfType<MineFxProvider>();
            var fxData = typeof(MineFxProvider).GetField("data", Fields);
            if (fx != null && fxData.GetValue(fx) == null)
            {
                var data = ScriptableObject.CreateInstance<MineFxData>();
                data.MergeFxPrefab = new GameObject("MergeFx");
                data.MergeHappyFxPrefab = new GameObject("MergeHappyFx");
                data.DropMinerFxPrefab = new GameObject("DropMinerFx");
                data.DropMinerHappyFxPrefab = new GameObject("DropMinerHappyFx");
                fxData.SetValue(fx, data);
            }
        }

        /// <summary>The player merges two miners of the level below into a new one in mine 1.</summary>
        internal static void MergeUpTo(GameSession session, int level)
        {
            var mine = session.Get<IMinesManager>().GetMineById(1);
            var first = mine.Miners.FirstOrDefault(miner => miner.Level == level - 1) ?? mine.PlaceMiner(level - 1, mine.GetEmptyCell().Id);
            var second = mine.PlaceMiner(level - 1, mine.GetEmptyCell().Id);
            session.RunUntil(() => false, 3);
            Assert.True(first.TryMergeWith(second));
            Assert.Equal(level, mine.MergedMaximum);
        }

        private static bool IsOpen<T>(GameSession session) where T : Window => session.Get<UiBuilder>().IsWindowOpened<T>();

        private static void CloseWindow<T>(GameSession session) where T : Window
        {
            Assert.True(session.RunUntil(() => IsOpen<T>(session), 300), typeof(T).Name + " not opened");
            session.Get<UiBuilder>().CurrentWindows.OfType<T>().First().Close();
            Assert.True(session.RunUntil(() => !IsOpen<T>(session), 300), typeof(T).Name + " not closed");
        }

        private static long Gems(GameSession session) => (long) (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems);

        /// <summary>Runs frames until the game has written its save after the given time (saves wait real seconds).</summary>
        internal static bool RunUntilSaved(GameSession session, DateTime after)
        {
            return session.RunUntilRealTime(() => File.Exists(session.SavePath) && File.GetLastWriteTimeUtc(session.SavePath) >= after);
        }

        private static SpecialOffer StarterPack(GameSession session) =>
            session.Get<IOffersProvider>().GetAll().First(offer => offer.Type == OfferType.StarterPack);

        [Fact]
        public void Offers()
        {
            TestPurchasing.Reset();
            using (var session = StartPastInitialTutorial())
            {
                var offers = session.Get<IOffersProvider>();
                var starterPack = StarterPack(session);
                Assert.Equal(SpecialOfferState.Waiting, starterPack.State);

                // Reaching miner level 4 asks for the starter pack; it is activated and shown once the new miner's window closes.
                MergeUpTo(session, 4);
                Assert.Equal(SpecialOfferState.Pending, starterPack.State);
                CloseWindow<MinerMergedWindow>(session);
                Assert.True(session.RunUntil(() => IsOpen<SpecialOfferWindow>(session), 300), "special offer not shown");
                Assert.Equal(SpecialOfferState.Activated, starterPack.State);
                Assert.Contains(starterPack, offers.GetAvailableOffersByType(OfferType.StarterPack));

                // The store answers unpaid: nothing is given and the offer stays.
                var gems = Gems(session);
                Assert.True(GameHost.Click("SpecialOfferWindow.TryBuy"));
                session.RunSeconds(1);
                Assert.Equal(SpecialOfferState.Activated, starterPack.State);
                Assert.Equal(gems, Gems(session));

                // Shop offers: three slots, bought for gems.
                var shopOffers = session.Get<IShopOffersProvider>();
                Assert.Equal(3, shopOffers.CurrentOffers.Count);
                var cheapest = shopOffers.CurrentOffers.Where(o => !o.Price.IsFree).OrderBy(o => (double) o.Price.Currency.Amount).First();
                var bought = shopOffers.TryBuy(cheapest);
                Assert.True(session.RunUntil(() => bought.IsCompleted, 300));
                Assert.True(bought.Result);
                Assert.Equal(cheapest.Count - 1, cheapest.ItemLeftCount);
                Assert.Equal(gems - (double) cheapest.Price.Currency.Amount, Gems(session));

                // Subscription: offered from miner level 5, and not active while unpaid.
                var subscription = session.Get<ISubscriptionManager>();
                Assert.False(subscription.IsEnabled);
                MergeUpTo(session, 5);
                CloseWindow<MinerMergedWindow>(session);
                Assert.True(subscription.IsEnabled);
                session.Get<IInAppStore>().Buy(subscription.SubscriptionItem);
                session.RunSeconds(1);
                Assert.False(subscription.IsActive);
                Assert.Null(subscription.GemReward);
            }
        }

        [Fact]
        public void OffersExpireAndShopOffersAreLimited()
        {
            string dataDir;
            // Past the tutorials of miner level 4 too (they hold saving while they run).
            using (var session = StartPastInitialTutorial("Tutorial.Balloon", "Tutorial.X2", "Tutorial.TownAndBoosters", "Tutorial.Leaderboard"))
            {
                dataDir = session.DataDir;
                MergeUpTo(session, 4);
                CloseWindow<MinerMergedWindow>(session);
                CloseWindow<SpecialOfferWindow>(session);
                Assert.Equal(SpecialOfferState.Activated, StarterPack(session).State);

                // A shop offer is sold out after its count; one dearer than the gems held is refused.
                var shopOffers = session.Get<IShopOffersProvider>();
                var cheapest = shopOffers.CurrentOffers.Where(o => !o.Price.IsFree).OrderBy(o => (double) o.Price.Currency.Amount).First();
                for (var i = 0; i < cheapest.Count; i++)
                {
                    var buy = shopOffers.TryBuy(cheapest);
                    Assert.True(session.RunUntil(() => buy.IsCompleted, 300));
                    Assert.True(buy.Result);
                }
                var gems = Gems(session);
                var soldOut = shopOffers.TryBuy(cheapest);
                Assert.True(session.RunUntil(() => soldOut.IsCompleted, 300));
                Assert.False(soldOut.Result);
                var dear = shopOffers.CurrentOffers.FirstOrDefault(o => !o.Price.IsFree && (double) o.Price.Currency.Amount > gems);
                if (dear != null)
                {
                    var refused = shopOffers.TryBuy(dear);
                    session.RunSeconds(1);
                    Assert.False(refused.IsCompleted && refused.Result);
                    Assert.Equal(dear.Count, dear.ItemLeftCount);
                }
                Assert.Equal(gems, Gems(session));
                var savedAt = DateTime.UtcNow;
                session.Get<IWallet>().Spend(1.Of<IdleCoins>(), "test");
                Assert.True(RunUntilSaved(session, savedAt), "not saved");
            }

            // Three days later (the starter pack's limit), the offer is over and not shown again.
            var path = Path.Combine(dataDir, "Save.json");
            var save = JObject.Parse(File.ReadAllText(path));
            var offer = save["components"]["SpecialOffers"]["offers"].First(o => (string) o["info"]["id"] == "starter_pack_offer");
            Assert.Equal("Activated", (string) offer["state"]);
            offer["info"]["limit"]["active_since"] = DateTime.UtcNow.AddMinutes(-4321);
            File.WriteAllText(path, save.ToString());
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                Assert.True(session.RunUntil(() => StarterPack(session).State == SpecialOfferState.Outdated, 300), "starter pack not outdated");
                session.RunSeconds(1);
                Assert.False(IsOpen<SpecialOfferWindow>(session));
                Assert.Empty(session.Get<IOffersProvider>().GetAvailableOffersByType(OfferType.StarterPack));
            }
        }

        [Fact]
        public void Tutorials()
        {
            // A new player: the first tutorial starts and holds saving while it runs.
            using (var session = new GameSession())
            {
                var tutor = session.Get<ITutor>();
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<InitialTutorial>(), 300), "first tutorial not started");
                Assert.True(session.RunUntil(() => IsOpen<HostWindow>(session), 300));
                Assert.True(session.Get<SaveScheduler>().IsSavingBlocked);
            }

            // Past it (and past the other tutorials of miner level 4, which come first), the leaderboard tutorial
            // starts when the leaderboard unlocks, and runs to its end.
            using (var session = StartPastInitialTutorial("Tutorial.Balloon", "Tutorial.X2", "Tutorial.TownAndBoosters"))
            {
                var tutor = session.Get<ITutor>();
                Assert.False(session.Get<ITutorialChecker>().IsAnyTutorialRunning);

                MergeUpTo(session, 4);
                CloseWindow<MinerMergedWindow>(session);
                // The starter pack unlocked at the same level is shown first.
                CloseWindow<SpecialOfferWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<LeaderboardTutorial>(), 300), "leaderboard tutorial not started");
                Assert.True(session.Get<SaveScheduler>().IsSavingBlocked);
                CloseWindow<HostWindow>(session);
                session.RunSeconds(1);
                // The player taps the leaderboard button the finger points at: the leaderboard window opens.
                session.Get<UiBuilder>().CreateWindow<LeaderboardWindow>();
                CloseWindow<HostWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<LeaderboardTutorial>(), 300), "leaderboard tutorial not complete");
                Assert.False(session.Get<ITutorialChecker>().IsAnyTutorialRunning);
                Assert.False(session.Get<SaveScheduler>().IsSavingBlocked);
            }
        }
    }
}
