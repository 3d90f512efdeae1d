using System;
using System.Linq;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Subscription.Logic;
using Fenradex.SpecialOffers.Logic;
using Fenradex.StarterPack.Views.Windows;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.PowerMiners.Game.Miners.Tutorial;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Leaderboards.Tutorial;
using GalraLio.PowerMiners.Leaderboards.View;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.PowerMiners.Tutorial.Views.Windows;
using GalraLio.Shared.Core;
using GalraLio.Utils;
using Host;
using LanvoVel.Shared.Ui;
using Xunit;

namespace Game.Tests
{
    /// <summary>Jobs 21 (offers) and 22 (tutorials).</summary>
    public class OffersAndTutorialsTests
    {
        private static bool IsOpen<T>(GameSession session) where T : Window => session.Get<UiBuilder>().IsWindowOpened<T>();

        private static void CloseWindow<T>(GameSession session) where T : Window
        {
            Assert.True(session.RunUntil(() => IsOpen<T>(session), 300), typeof(T).Name + " not opened");
            session.Get<UiBuilder>().CurrentWindows.OfType<T>().First().Close();
            Assert.True(session.RunUntil(() => !IsOpen<T>(session), 300), typeof(T).Name + " not closed");
        }

        private static long Gems(GameSession session) => (long) (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems);

        private static SpecialOffer StarterPack(GameSession session) =>
            session.Get<IOffersProvider>().GetAll().First(offer => offer.Type == OfferType.StarterPack);

        [Fact]
        public void Offers()
        {
            // Shop offers may come free by chance: the same draw each run.
            UnityEngine.Random.InitState(7);
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                var offers = session.Get<IOffersProvider>();
                var starterPack = StarterPack(session);
                Assert.Equal(SpecialOfferState.Waiting, starterPack.State);

                // Reaching miner level 4 asks for the starter pack; it is activated and shown once the new miner's window closes.
                Player.MergeUpTo(session, 4);
                Assert.Equal(SpecialOfferState.Pending, starterPack.State);
                CloseWindow<MinerMergedWindow>(session);
                Assert.True(session.RunUntil(() => IsOpen<SpecialOfferWindow>(session), 300), "special offer not shown");
                Assert.Equal(SpecialOfferState.Activated, starterPack.State);
                Assert.Contains(starterPack, offers.GetAvailableOffersByType(OfferType.StarterPack));

                // Shop offers: three slots, bought for gems.
                var gems = Gems(session);
                var shopOffers = session.Get<IShopOffersProvider>();
                Assert.Equal(3, shopOffers.CurrentOffers.Count);
                var cheapest = shopOffers.CurrentOffers.Where(o => !o.Price.IsFree).OrderBy(o => (double) o.Price.Currency.Amount).First();
                Assert.True(session.Await(shopOffers.TryBuy(cheapest)));
                Assert.Equal(cheapest.Count - 1, cheapest.ItemLeftCount);
                Assert.Equal(gems - (double) cheapest.Price.Currency.Amount, Gems(session));

                // Subscription: offered from miner level 5.
                var subscription = session.Get<ISubscriptionManager>();
                Assert.False(subscription.IsEnabled);
                Player.MergeUpTo(session, 5);
                CloseWindow<MinerMergedWindow>(session);
                Assert.True(subscription.IsEnabled);
            }
        }

        [Fact]
        public void OffersExpireAndShopOffersAreLimited()
        {
            string dataDir;
            // Past the tutorials of miner level 4 too (they hold saving while they run).
            // Shop offers may come free by chance: the same draw each run.
            UnityEngine.Random.InitState(7);
            using (var session = new GameSession(GameSession.PastInitialTutorial("Tutorial.Balloon", "Tutorial.X2", "Tutorial.TownAndBoosters", "Tutorial.Leaderboard", "Tutorial.CoolStuff")))
            {
                dataDir = session.DataDir;
                Player.MergeUpTo(session, 4);
                CloseWindow<MinerMergedWindow>(session);
                CloseWindow<SpecialOfferWindow>(session);
                Assert.Equal(SpecialOfferState.Activated, StarterPack(session).State);

                // A shop offer is sold out after its count; one dearer than the gems held is refused.
                var shopOffers = session.Get<IShopOffersProvider>();
                var cheapest = shopOffers.CurrentOffers.Where(o => !o.Price.IsFree).OrderBy(o => (double) o.Price.Currency.Amount).First();
                for (var i = 0; i < cheapest.Count; i++)
                {
                    Assert.True(session.Await(shopOffers.TryBuy(cheapest)));
                }
                var gems = Gems(session);
                Assert.False(session.Await(shopOffers.TryBuy(cheapest)));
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
                Assert.True(session.WaitForSave(savedAt), "not saved");
            }

            // Three days later (the starter pack's limit), the offer is over and not shown again.
            GameSession.EditSave(dataDir, save =>
            {
                var offer = save["components"]["SpecialOffers"]["offers"].First(o => (string) o["info"]["id"] == "starter_pack_offer");
                Assert.Equal("Activated", (string) offer["state"]);
                offer["info"]["limit"]["active_since"] = DateTime.UtcNow.AddMinutes(-4321);
            });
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
            // Shop offers may come free by chance: the same draw each run.
            UnityEngine.Random.InitState(7);
            using (var session = new GameSession(GameSession.PastInitialTutorial("Tutorial.Balloon", "Tutorial.X2", "Tutorial.TownAndBoosters", "Tutorial.CoolStuff")))
            {
                var tutor = session.Get<ITutor>();
                Assert.False(session.Get<ITutorialChecker>().IsAnyTutorialRunning);

                Player.MergeUpTo(session, 4);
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
