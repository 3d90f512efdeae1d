/*
 * Plays offer and tutorial flows in live game sessions: it raises miner levels with
 * Player.MergeUpTo, closes the windows each step opens, and checks offer states, gem amounts, the
 * save scheduler's blocking flag and tutorial progress. The CloseWindow helper waits for a window
 * type to open, closes the first instance and waits for it to close, so every call fails its
 * assertion if that window never shows. Facts that depend on random shop offers first seed Unity's
 * generator with 7 so the draw repeats. One fact rewrites the save between two sessions on the
 * same directory to push the starter pack past its time limit.
 */
using System;
using System.IO;
using System.Linq;
using Fenradex.Shop.Offers;
using Fenradex.Shop.Subscription.Logic;
using Fenradex.SpecialOffers.Logic;
using Fenradex.StarterPack.Views.Windows;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Bonuses.Views;
using GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui;
using GalraLio.PowerMiners.Game.Miners.Tutorial;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Leaderboards.Tutorial;
using GalraLio.PowerMiners.Leaderboards.View;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Tutorial;
using GalraLio.PowerMiners.Game.Bonuses.Shop.Offers;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Tutorial;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.PowerMiners.Tutorial.Views.Windows;
using GalraLio.Shared.Core;
using GalraLio.Utils;
using Host;
using LanvoVel.Shared.Ui;
using Fenradex.Shop.Offers.Views;
using Newtonsoft.Json.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 21 (offers) and 22 (tutorials).</summary>
    public class OffersAndTutorialsTests
    {
        /// <summary>
        /// The check asks UiBuilder whether any window of type T is open; it does not look at a
        /// particular instance.
        /// </summary>
        private static bool IsOpen<T>(GameSession session) where T : Window => session.Get<UiBuilder>().IsWindowOpened<T>();

        private static void CloseWindow<T>(GameSession session) where T : Window
        {
            // Both waits are bounded by 300. The failure message names the window type, so a
            // failed step shows which window was missing.
            Assert.True(session.RunUntil(() => IsOpen<T>(session), 300), typeof(T).Name + " not opened");
            // Only the first open instance of T is closed. The wait below then needs no other
            // instance of T to remain open.
            session.Get<UiBuilder>().CurrentWindows.OfType<T>().First().Close();
            Assert.True(session.RunUntil(() => !IsOpen<T>(session), 300), typeof(T).Name + " not closed");
        }

        /// <summary>
        /// The double amount is cast to long, which drops any fraction, so comparisons here are in
        /// whole gems.
        /// </summary>
        private static long Gems(GameSession session) => (long) (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems);

        /// <summary>
        /// First throws if the provider holds no StarterPack offer, which fails the calling fact at
        /// once.
        /// </summary>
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
                // Before any merge to level 4, the starter pack is still Waiting.
                Assert.Equal(SpecialOfferState.Waiting, starterPack.State);

                // Reaching miner level 4 asks for the starter pack; it is activated and shown once the new miner's window closes.
                Player.MergeUpTo(session, 4);
                // The offer turns Pending as soon as level 4 is reached, and it becomes Activated
                // only after the merged window is closed and the offer window opens.
                Assert.Equal(SpecialOfferState.Pending, starterPack.State);
                CloseWindow<MinerMergedWindow>(session);
                Assert.True(session.RunUntil(() => IsOpen<SpecialOfferWindow>(session), 300), "special offer not shown");
                Assert.Equal(SpecialOfferState.Activated, starterPack.State);
                Assert.Contains(starterPack, offers.GetAvailableOffersByType(OfferType.StarterPack));

                // Shop offers: three slots, bought for gems.
                var gems = Gems(session);
                var shopOffers = session.Get<IShopOffersProvider>();
                Assert.Equal(3, shopOffers.CurrentOffers.Count);
                // Free offers are excluded because they would not change the gem balance. Sorting
                // by amount and taking First gives the lowest price, and First throws if every
                // offer is free.
                var cheapest = shopOffers.CurrentOffers.Where(o => !o.Price.IsFree).OrderBy(o => (double) o.Price.Currency.Amount).First();
                // session.Await returns the bool result of the TryBuy task. The purchase must
                // succeed, leave one fewer item and take exactly the price in gems.
                Assert.True(session.Await(shopOffers.TryBuy(cheapest)));
                Assert.Equal(cheapest.Count - 1, cheapest.ItemLeftCount);
                Assert.Equal(gems - (double) cheapest.Price.Currency.Amount, Gems(session));

                // Subscription: offered from miner level 5.
                var subscription = session.Get<ISubscriptionManager>();
                Assert.False(subscription.IsEnabled);
                // The subscription is checked only after level 5 is reached and the merged window
                // is closed.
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
            // The extra ids mark these tutorials as already finished, so they do not block saving,
            // which the save-editing step below relies on.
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
                // Buying Count times uses up the cheapest offer, so the next TryBuy on it must
                // return false.
                for (var i = 0; i < cheapest.Count; i++)
                {
                    Assert.True(session.Await(shopOffers.TryBuy(cheapest)));
                }
                var gems = Gems(session);
                Assert.False(session.Await(shopOffers.TryBuy(cheapest)));
                // The dearest offer may not exist in a given draw, so its checks run only when an
                // offer costs more than the gems held.
                var dear = shopOffers.CurrentOffers.FirstOrDefault(o => !o.Price.IsFree && (double) o.Price.Currency.Amount > gems);
                if (dear != null)
                {
                    // The task is not awaited through session.Await. After one second it must not
                    // have completed with true: it can be pending or have returned false, and the
                    // count stays unchanged.
                    var refused = shopOffers.TryBuy(dear);
                    session.RunSeconds(1);
                    Assert.False(refused.IsCompleted && refused.Result);
                    Assert.Equal(dear.Count, dear.ItemLeftCount);
                }
                // Gems are unchanged after the sold-out and unaffordable attempts, so neither took
                // payment.
                Assert.Equal(gems, Gems(session));
                // savedAt is taken before a one-coin spend changes the wallet. WaitForSave is
                // given that moment and must report true before the session closes.
                var savedAt = DateTime.UtcNow;
                session.Get<IWallet>().Spend(1.Of<IdleCoins>(), "test");
                Assert.True(session.WaitForSave(savedAt), "not saved");
            }

            // Three days later (the starter pack's limit), the offer is over and not shown again.
            GameSession.EditSave(dataDir, save =>
            {
                // The save must already record the starter pack as Activated before its start time
                // is moved.
                var offer = save["components"]["SpecialOffers"]["offers"].First(o => (string) o["info"]["id"] == "starter_pack_offer");
                Assert.Equal("Activated", (string) offer["state"]);
                // 4321 minutes is three days (4320 minutes) plus one, so active_since lies just
                // past the limit.
                offer["info"]["limit"]["active_since"] = DateTime.UtcNow.AddMinutes(-4321);
            });
            // This reload uses freshServer: false, unlike the offline-earnings facts.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                // The state is polled until Outdated. After one more second no offer window may
                // open, and no starter pack may be offered.
                Assert.True(session.RunUntil(() => StarterPack(session).State == SpecialOfferState.Outdated, 300), "starter pack not outdated");
                session.RunSeconds(1);
                Assert.False(IsOpen<SpecialOfferWindow>(session));
                Assert.Empty(session.Get<IOffersProvider>().GetAvailableOffersByType(OfferType.StarterPack));
            }
        }

        [Fact]
        public void Tutorials()
        {
            // A new player plays the first tutorial through what it points at; saving is held while it runs.
            using (var session = new GameSession())
            {
                var tutor = session.Get<ITutor>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<InitialTutorial>(), 300), "first tutorial not started");
                Assert.True(session.Get<SaveScheduler>().IsSavingBlocked);
                // HostWindow is closed many times in this fact. CloseWindow waits for each one to
                // open, so these calls must follow the order in which the tutorial opens them.
                CloseWindow<HostWindow>(session);

                // Two level-1 miners bought: with the quick-buy button, then in the miners shop; their crates tapped open.
                Assert.True(Player.Press<QuickBuyButton>());
                session.RunSeconds(1.5f);
                Assert.True(Player.Press<MinersShopButton>());
                Assert.True(session.RunUntil(() => IsOpen<MinersShopWindow>(session)));
                // The level-1 item's view model is clicked directly, which buys a miner without a
                // drag.
                Object.FindObjectsOfType<MinersShopItemDraggable>().First(item => item.ItemViewModel.MinerLevel == 1).ItemViewModel.OnClick();
                CloseWindow<MinersShopWindow>(session);
                Player.OpenCrates();
                session.RunSeconds(1);

                // Two merged on their cells, the level-2 miner sent into the mine.
                CloseWindow<HostWindow>(session);
                // The list must hold the two level-1 miners bought above, because both indexes are
                // used.
                var level1 = mine.Miners.Where(miner => miner.Level == 1).ToList();
                Player.Drag(level1[0], Player.CellView(level1[1].Cell));
                session.RunSeconds(3);
                CloseWindow<MinerMergedWindow>(session);
                CloseWindow<HostWindow>(session);
                Player.Drag(mine.Miners.Single(miner => miner.Level == 2), Object.FindObjectOfType<MiningZoneView>());

                // The gift crate opened, the working miner called back from the mine and merged with the gift.
                CloseWindow<HostWindow>(session);
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<CrateView>() != null), "no gift crate");
                Player.OpenCrates();
                CloseWindow<HostWindow>(session);
                // At this point only the level-2 miner is working, so the first placeholder found
                // is the one that calls it back.
                Object.FindObjectOfType<MinerViewPlaceholder>().ReturnMiner();
                session.RunSeconds(0.5f);
                // The returned miner and the gift miner are the two level-2 miners that get
                // merged.
                var level2 = mine.Miners.Where(miner => miner.Level == 2).ToList();
                Player.Drag(level2[0], Player.CellView(level2[1].Cell));
                session.RunSeconds(3);
                CloseWindow<MinerMergedWindow>(session);
                Player.Drag(mine.Miners.Single(miner => miner.Level == 3), Object.FindObjectOfType<MiningZoneView>());

                // At its end saving resumes, and the save records it.
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<InitialTutorial>(), 300), "first tutorial not complete");
                Assert.False(session.Get<SaveScheduler>().IsSavingBlocked);
                // SaveNow writes the save at once, and the file is read back to find
                // "Tutorial.Initial" among the finished tutorials.
                session.SaveNow();
                Assert.Contains("Tutorial.Initial", JObject.Parse(File.ReadAllText(session.SavePath))["components"]["Tutorial"]["FinishedTutorials"].Values<string>());

                // A level-4 miner starts the balloon tutorial: the player taps the balloon and takes its offer for gems.
                Player.MergeUpTo(session, 4);
                session.RunSeconds(3);
                CloseWindow<MinerMergedWindow>(session);
                CloseWindow<SpecialOfferWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<BalloonTutorial>(), 300), "balloon tutorial not started");
                CloseWindow<HostWindow>(session);
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<BonusBalloonView>() != null), "no balloon");
                session.RunSeconds(1.5f);
                // The balloon is tapped 1.5 seconds after it appears.
                Object.FindObjectOfType<BonusBalloonView>().OnTap();
                Assert.True(session.RunUntil(() => IsOpen<BalloonBonusWindow>(session)));
                session.RunSeconds(0.5f);
                var dropped = 0;
                // The listener is attached before Buy is clicked, so every miner received with
                // source "adWatchedBalloon" is counted. The fact expects four.
                session.Get<MinerReceived>().AddListener((level, source, info) => dropped += source == "adWatchedBalloon" ? 1 : 0);
                Assert.True(GameHost.Click("BalloonBonusWindow.Buy"));
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<BalloonTutorial>(), 300), "balloon tutorial not complete");
                Assert.True(session.RunUntil(() => dropped == 4), "the balloon's crates did not drop");
                Assert.False(session.Get<SaveScheduler>().IsSavingBlocked);
            }
        }

        [Fact]
        public void FeatureTutorialsRunOneAtATimeAsMinersUnlock()
        {
            UnityEngine.Random.InitState(7);
            // Balloon and Supportive.Tile are marked finished, so only the feature tutorials below
            // can start as levels unlock.
            using (var session = new GameSession(GameSession.PastInitialTutorial("Tutorial.Balloon", "Tutorial.Supportive.Tile")))
            {
                var tutor = session.Get<ITutor>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();

                // Level 4 opens the shop, the towns, double income and the leaderboard: the shop's tutorial runs alone.
                UnlockLevel(session, 4);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<CoolStuffTutorial>(), 300), "shop tutorial not started");
                PressPointed("ShopButton");
                CloseWindow<HostWindow>(session);
                // The first item of the shop offer view is bought, and its crate is then opened.
                Object.FindObjectOfType<ShopOfferView>().Items.First().TryBuy();
                session.RunSeconds(1);
                Player.OpenCrates();
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<CoolStuffTutorial>(), 300), "shop tutorial not complete");
                session.RunSeconds(1);
                // After one more second no tutorial may be running, which shows the other level-4
                // features did not start their tutorials alongside the shop's.
                Assert.False(session.Get<ITutorialChecker>().IsAnyTutorialRunning);

                // The next miner level starts the next one: double income, bought in the boosters window the x2 button opens.
                UnlockLevel(session, 5);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<DoubleIncomeTutorial>(), 300), "double income tutorial not started");
                session.RunSeconds(1);
                // An idle miner is sent into the mine before the x2 button is pressed.
                Player.Drag(mine.Miners.First(miner => !miner.IsWorking), Object.FindObjectOfType<MiningZoneView>());
                CloseWindow<HostWindow>(session);
                PressPointed("X2Button");
                Assert.True(session.RunUntil(() => IsOpen<TownWindow>(session)));
                session.RunSeconds(0.5f);
                PressPointed("X2GemsButton");
                session.RunSeconds(0.5f);
                // Double income must be active for this mine before the tutorial can count as
                // complete.
                Assert.True(session.Get<IDoubleIncomeProvider>().GetStateAt(mine).IsActive);
                CloseWindow<TownWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<DoubleIncomeTutorial>(), 300), "double income tutorial not complete");

                // The town: a building upgraded on the town plate, a booster used from the boosters window, the mine tapped
                // until the booster (10 s in the tutorial) is over.
                UnlockLevel(session, 6);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<TownTutorial>(), 300), "town tutorial not started");
                CloseWindow<HostWindow>(session);
                PressPointed("TownButton");
                session.RunSeconds(1);
                // building.101 starts at level 0, and a click on the details panel's building must
                // raise it to 1.
                var building = session.Get<ITownsManager>().GetCurrentTown().Buildings.First(b => b.Id == "building.101");
                Assert.Equal(0, building.Level);
                Object.FindObjectOfType<BuildingDetailsPanel>().Building.OnClick();
                Assert.True(session.RunUntil(() => building.Level == 1), "the building was not built");
                CloseWindow<HostWindow>(session);
                PressPointed("MineButton");
                CloseWindow<HostWindow>(session);
                PressPointed("BoostersButton");
                CloseWindow<HostWindow>(session);
                ((TownBonusesPanel) Object.FindObjectOfType<TownWindow>().CurrentPanel).Buildings.First().TryActivateBonus();
                Assert.True(session.RunUntil(() => !IsOpen<TownWindow>(session)), "the boosters window stayed open");
                CloseWindow<HostWindow>(session);
                // Five quick taps are not enough to finish the tutorial, so it must still be
                // incomplete.
                for (var tap = 0; tap < 5; tap++) Object.FindObjectOfType<MineView>().Tap();
                Assert.False(tutor.IsTutorialComplete<TownTutorial>());
                // RunUntilRealTime taps the mine on every poll and is given 15. The existing
                // comment puts the tutorial booster at 10 seconds, so this step waits on real
                // time.
                Assert.True(session.RunUntilRealTime(() =>
                {
                    Object.FindObjectOfType<MineView>().Tap();
                    return tutor.IsTutorialComplete<TownTutorial>();
                }, 15), "town tutorial not complete");

                // The map at the next level.
                UnlockLevel(session, 7);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<MapTutorial>(), 300), "map tutorial not started");
                PressPointed("MapButton");
                CloseWindow<HostWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<MapTutorial>(), 300), "map tutorial not complete");

                // The mine upgrade, once the player can pay for it: bought in the window its level indicator opens.
                UnlockLevel(session, 8);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<UpgradeMineTutorial>(), 300), "mine upgrade tutorial not started");
                CloseWindow<HostWindow>(session);
                // The mining zone level is stored before the upgrade, so the purchase must raise
                // it by exactly one.
                var mineLevel = mine.MiningZone.Level;
                Object.FindObjectOfType<MineLevelIndicator>().Upgrade();
                Assert.True(session.RunUntil(() => IsOpen<UpgradeMineWindow>(session)));
                session.RunSeconds(0.5f);
                Assert.True(GameHost.Click("UpgradeMineWindow.Buy"));
                session.RunSeconds(0.5f);
                Assert.Equal(mineLevel + 1, mine.MiningZone.Level);
                CloseWindow<UpgradeMineWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<UpgradeMineTutorial>(), 300), "mine upgrade tutorial not complete");

                UnlockLevel(session, 9);
                Assert.True(session.RunUntil(() => tutor.IsTutorialRunning<LeaderboardTutorial>(), 300), "leaderboard tutorial not started");
                CloseWindow<HostWindow>(session);
                Assert.True(Player.Press<LeaderboardButton>());
                CloseWindow<HostWindow>(session);
                Assert.True(session.RunUntil(() => tutor.IsTutorialComplete<LeaderboardTutorial>(), 300), "leaderboard tutorial not complete");
                // At the end of the last feature tutorial, saving is no longer blocked.
                Assert.False(session.Get<SaveScheduler>().IsSavingBlocked);
            }
        }

        /// <summary>The player merges up to the level and closes the new miner's window and the offers that come with it.</summary>
        private static void UnlockLevel(GameSession session, int level)
        {
            // The merged window is closed after three seconds. A second later every open window
            // except HostWindow is closed.
            Player.MergeUpTo(session, level);
            session.RunSeconds(3);
            CloseWindow<MinerMergedWindow>(session);
            session.RunSeconds(1);
            // ToList takes a snapshot, so closing windows does not change the collection while it
            // is being enumerated.
            foreach (var window in session.Get<UiBuilder>().CurrentWindows.Where(window => !(window is HostWindow)).ToList()) window.Close();
        }

        /// <summary>The player presses the button that the tutorial points at.</summary>
        private static void PressPointed(string anchor)
        {
            // First throws if no anchor matches the id. The matching anchor's Button is clicked,
            // and two frames then run so the press takes effect.
            Object.FindObjectsOfType<TutorialAnchor>().First(view => view.WithId(anchor)).GetComponent<Button>().OnPointerClick(null);
            EngineLoop.RunFrames(2);
        }
    }
}
