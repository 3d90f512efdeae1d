using System;
using System.Linq;
using Fenradex.Core.Features;
using Fenradex.Shared.Popups;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Bonuses.Views;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Towns;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.Utils;
using Host;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class MinesTownsBonusesTests
    {
        // ---- 9. Mines and towns ----

        [Fact]
        public void MinesAndTowns()
        {
            using (var session = new GameSession())
            {
                var towns = session.Get<ITownsManager>();
                var mines = session.Get<IMinesManager>();
                var wallet = session.Get<IWallet>();
                var town1 = towns.GetCurrentTown();
                Assert.Equal(1, town1.Index);
                Assert.True(town1.Unlocked);
                Assert.Equal(0, town1.Stars);
                Town completed = null;
                session.Get<TownCompleted>().AddListener(town => completed = town);
                wallet.Add(1000000.Of<IdleCoins>(), "test");
                wallet.Add(1000.Of<Gold>(), "test");

                // The first level of a building, built in the town shop the town plate's build button opens, is its first
                // stage: one star, and its booster on sale.
                var sawmill = town1.Buildings.First(b => b.Id == "building.101");
                Assert.True(Player.Press<BuildButton>());
                Assert.True(session.RunUntil(() => session.Get<UiBuilder>().IsWindowOpened<TownShopWindow>(), 30));
                Object.FindObjectOfType<TownShopWindow>().Items.First(item => item.Building == sawmill).OnClick();
                Assert.True(session.RunUntil(() => !session.Get<UiBuilder>().IsWindowOpened<TownShopWindow>(), 30));
                Assert.Equal(1, sawmill.Level);
                Assert.Equal(1, town1.Stars);
                Assert.NotNull(sawmill.ActiveBonusShopItem);

                // The booster bought in the town window (the boosters button opens it) is collected (activated) when the window closes.
                Assert.True(Player.Press<TownWindowButton>());
                Assert.True(session.RunUntil(() => session.Get<UiBuilder>().IsWindowOpened<TownWindow>(), 30));
                var window = Object.FindObjectOfType<TownWindow>();
                var booster = sawmill.ActiveBonusShopItem;
                Assert.True(Player.Buy(session, booster));
                Assert.True(booster.IsPendingActivation);
                Assert.False(booster.IsActive);
                window.Close();
                Assert.True(session.RunUntil(() => session.Get<UiBuilder>().IsWindowOpened<BoosterActivationPopUp>(), 30));
                Assert.False(booster.IsPendingActivation);
                Assert.True(booster.IsActive);

                // Every building upgraded to its top: all stars, the town is completed.
                foreach (var building in town1.Buildings)
                    while (!building.Completed)
                        Assert.True(Player.Buy(session, BuildingItem(session, building)));
                Assert.True(town1.Completed);
                Assert.Equal(town1.TotalStars, town1.Stars);
                Assert.Same(town1, completed);
                // Three seconds later the town completed window opens.
                Assert.True(session.RunUntil(() => session.Get<UiBuilder>().IsWindowOpened<TownCompletedWindow>(), 300), "the town completed window did not open");

                // The next town is bought for gold with the buy button its marker on the map plate shows, which opens the map,
                // and the player is taken to it.
                var town2 = towns.GetTownByIndex(2);
                Assert.True(town2.AvailableToBuy);
                var map = session.Get<IFeatureSet>().GetFeature<MapFeature>();
                Assert.False(map.IsAvailable);
                var goldBefore = wallet.GetAmountOf(CurrencyType.Gold);
                Town loaded = null;
                session.Get<TownLoaded>().AddListener(town => loaded = town);
                var marker = Object.FindObjectOfType<MapPlate>().GetComponentsInChildren<MapTownObject>()[1];
                marker.OnClick();
                marker.GetComponentsInChildren<QuickHidingButton>().Single().GetComponent<Button>().OnPointerClick(null);
                Assert.True(session.RunUntil(() => loaded == town2, 300), "town 2 was not loaded");
                Assert.True(town2.Unlocked);
                Assert.Equal(goldBefore - 300, wallet.GetAmountOf(CurrencyType.Gold));
                Assert.True(map.IsAvailable);
                Assert.Same(town2, towns.GetCurrentTown());
                Assert.Equal(2, mines.GetCurrentMine().Index);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void TownProgressKeepsItsLocksAndComesBackAfterRestart()
        {
            string dataDir = GameSession.PastInitialTutorial();
            DateTime boosterStart;
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var towns = session.Get<ITownsManager>();
                var wallet = session.Get<IWallet>();
                wallet.Add(1000000.Of<IdleCoins>(), "test");
                wallet.Add(1000.Of<Gold>(), "test");

                // A building of a town not yet bought cannot be built.
                var town2 = towns.GetTownByIndex(2);
                var lockedItem = BuildingItem(session, town2.Buildings[0]);
                var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
                Assert.False(Player.Buy(session, lockedItem));
                Assert.Equal(0, town2.Buildings[0].Level);
                Assert.Equal(coins, wallet.GetAmountOf(CurrencyType.IdleCoins));

                // A building at its top level cannot be upgraded further.
                var workshop = towns.GetCurrentTown().Buildings.First(b => b.Id == "building.102");
                while (!workshop.Completed) Assert.True(Player.Buy(session, BuildingItem(session, workshop)));
                coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
                Assert.False(Player.Buy(session, BuildingItem(session, workshop)));
                Assert.Equal(workshop.MaxLevel, workshop.Level);
                Assert.Equal(coins, wallet.GetAmountOf(CurrencyType.IdleCoins));

                // A booster bought and collected keeps running; then the player goes to town 2.
                var booster = workshop.ActiveBonusShopItem;
                Assert.True(Player.Buy(session, booster));
                Assert.True(Player.Press<TownWindowButton>());
                Assert.True(session.RunUntil(() => session.Get<UiBuilder>().IsWindowOpened<TownWindow>(), 30));
                Object.FindObjectOfType<TownWindow>().Close();
                EngineLoop.RunFrames(3);
                Assert.True(booster.IsActive);
                boosterStart = booster.GetActiveBonus().ActivationTime;

                Assert.True(Player.Buy(session, session.Get<IShop>().GetAll<TownShopItem>().First(i => i.Town == town2)));
                session.Await(towns.SwitchTo(town2));
                var saved = DateTime.UtcNow;
                // Saves wait a second (real time) for other requests to join them.
                Assert.True(session.WaitForSave(saved), "no save after the switch");
            }

            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var towns = session.Get<ITownsManager>();
                Assert.Equal(2, towns.GetCurrentTown().Index);
                Assert.Equal(2, session.Get<IMinesManager>().GetCurrentMine().Index);
                Assert.True(towns.GetTownByIndex(2).Unlocked);
                Assert.False(towns.GetTownByIndex(3).Unlocked);
                var workshop = towns.GetTownByIndex(1).Buildings.First(b => b.Id == "building.102");
                Assert.Equal(workshop.MaxLevel, workshop.Level);
                Assert.Equal(3, towns.GetTownByIndex(1).Stars);
                Assert.True(workshop.ActiveBonusShopItem.IsActive, "the running booster was not restored");
                Assert.Equal(boosterStart, workshop.ActiveBonusShopItem.GetActiveBonus().ActivationTime);
            }
        }

        // ---- 10. Bonuses ----

        [Fact]
        public void Bonuses()
        {
            using (var session = new GameSession())
            {
                var wallet = session.Get<IWallet>();
                var activator = session.Get<IBonusActivator>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var miner = mine.PlaceMiner(1, mine.GetEmptyCell().Id);
                BalloonOffer proposed = null;
                session.Get<BalloonOfferProposed>().AddListener((offer, animate) => proposed = offer);

                // A balloon at the start offers coins, given on a tap.
                session.Get<IBalloonPlanner>().ForceBalloonProposition();
                Assert.IsType<CoinsBalloonOffer>(proposed);
                Assert.True(proposed.AutoGive);
                var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
                TapBalloon();
                Assert.True(wallet.GetAmountOf(CurrencyType.IdleCoins) > coins);

                // From miner level 5 balloons offer bonuses: an earnings bonus bought for gems in the window its balloon opens.
                var offer = EarningsBalloon(session);
                var basePerCycle = Production(session, miner);
                var gems = wallet.GetAmountOf(CurrencyType.Gems);
                Assert.True(GameHost.Click("BalloonBonusWindow.Buy"));
                Assert.True(session.RunUntil(() => activator.IsAnyActiveThat(b => b == offer.Bonus), 60));
                Assert.Equal(gems - 10, wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(basePerCycle * 2, Production(session, miner), 6);
                Assert.False(session.Get<IBalloonOfferGenerator>().IsReadyToGenerate);
                Assert.True(session.Get<UiBuilder>().IsWindowOpened<BoosterActivationPopUp>());

                // Double income in every unlocked mine, for gems: the mine's income doubles once more.
                wallet.Add(30.Of<Gems>(), "test");
                var doubleIncome = session.Get<IDoubleIncomeProvider>();
                var item = session.Get<IShop>().PrepareItem(new DoubleIncomeEverywhereShopItem());
                Assert.True(Player.Buy(session, item));
                Assert.Equal(gems - 10, wallet.GetAmountOf(CurrencyType.Gems));
                var state = doubleIncome.GetStateAt(mine);
                Assert.True(state.IsActive);
                Assert.InRange(state.TimeLeft.Value.TotalHours, 3.99, 4.0);
                Assert.Equal(basePerCycle * 4, Production(session, miner), 6);

                // The balloons' crates bonus, bought for gems in the window its balloon opens, drops its crates (those the full
                // field has no cell for wait in the queue).
                wallet.Add(10.Of<Gems>(), "test");
                var received = 0;
                session.Get<MinerReceived>().AddListener((level, info, buyInfo) => received += info == "adWatchedBalloon" ? 1 : 0);
                var crates = session.Get<MiningConfig>().Balloon.Variants.Select(v => v.Bonus).OfType<DropFewCratesBonusDescriptor>().Single();
                var cratesOffer = new BonusBalloonOffer(crates.PrepareBonus(session.Get<IGameParameterProvider>()));
                session.Binder.injector.Inject(cratesOffer, false);
                session.Get<IBalloonPlanner>().ForceBalloonProposition(cratesOffer, animate: false);
                TapBalloon();
                var cratesBefore = Object.FindObjectsOfType<CrateView>().Length;
                Assert.True(GameHost.Click("BalloonBonusWindow.Buy"));
                session.RunSeconds(3);
                Assert.Equal((int) crates.Amount, received);
                Assert.True(Object.FindObjectsOfType<CrateView>().Length > cratesBefore, "no crate dropped");
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        [Fact]
        public void BonusesExpireAndDoubleIncomeIsLengthened()
        {
            // Past the tutorials that reaching miner level 5 starts too (they hold saving while they run).
            string dataDir = GameSession.PastInitialTutorial("Tutorial.Balloon", "Tutorial.X2", "Tutorial.TownAndBoosters", "Tutorial.Map", "Tutorial.Leaderboard", "Tutorial.CoolStuff");
            double basePerCycle;
            DateTime endTime;
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var wallet = session.Get<IWallet>();
                var activator = session.Get<IBonusActivator>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                Player.OpenCrates();
                var miner = mine.Miners.First(m => m.Level == 1);
                basePerCycle = Production(session, miner);
                var generator = session.Get<IBalloonOfferGenerator>();
                var readyAgain = false;
                generator.ReadyToPropose += () => readyAgain = true;
                Bonus deactivated = null;
                session.Get<BonusDeactivated>().AddListener((bonus, scope) => deactivated = bonus);

                // A balloon bonus bought while bonuses last one second (as the town tutorial shortens them) blocks new balloons
                // while it runs, then expires.
                var offer = EarningsBalloon(session);
                var shortBonuses = new GameParameterModifier<BonusDuration> { OverrideWith = 1 };
                session.Get<IGameParameterProvider>().RegisterModifier(shortBonuses, DateTime.MinValue, DateTime.MaxValue, GameParametersScope.Global);
                Assert.True(GameHost.Click("BalloonBonusWindow.Buy"));
                Assert.True(session.RunUntil(() => offer.Bonus.IsActive(), 60));
                session.Get<IGameParameterProvider>().StopModifier(shortBonuses);
                Assert.Equal(basePerCycle * 2, Production(session, miner), 6);
                Assert.False(generator.IsReadyToGenerate);
                Assert.True(session.RunUntilRealTime(() => deactivated == offer.Bonus, 5), "the bonus did not expire");
                Assert.False(offer.Bonus.IsActive());
                Assert.False(activator.IsAnyActiveThat(b => b == offer.Bonus));
                Assert.Equal(basePerCycle, Production(session, miner), 6);
                Assert.True(generator.IsReadyToGenerate);
                Assert.True(readyAgain);

                // Double income bought again while it runs ends one duration later, not twice as strong.
                wallet.Add(100.Of<Gems>(), "test");
                var doubleIncome = session.Get<IDoubleIncomeProvider>();
                var item = session.Get<IShop>().PrepareItem(new DoubleIncomeEverywhereShopItem());
                Assert.True(Player.Buy(session, item));
                var firstEnd = doubleIncome.GetStateAt(mine).EndTime;
                Assert.True(Player.Buy(session, item));
                var state = doubleIncome.GetStateAt(mine);
                Assert.True(state.IsActive);
                Assert.Equal(firstEnd.AddHours(4), state.EndTime);
                Assert.Equal(basePerCycle * 2, Production(session, miner), 6);
                Assert.Empty(EngineLoop.Exceptions);
                endTime = state.EndTime;
                Assert.True(session.WaitForSave(DateTime.UtcNow), "no save after the purchase");
            }

            // Double income comes back after a restart, with the same end, still doubling the mine.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var state = session.Get<IDoubleIncomeProvider>().GetStateAt(mine);
                Assert.True(state.IsActive, "double income was not restored");
                Assert.Equal(endTime, state.EndTime);
                Assert.Equal(basePerCycle * 2, Production(session, mine.Miners.First(m => m.Level == 1)), 6);
                Assert.Empty(EngineLoop.Exceptions);
            }
        }

        // ---- helpers ----

        private static BuildingShopItem BuildingItem(GameSession session, Building building) =>
            session.Get<IShop>().GetAll<BuildingShopItem>().First(i => i.Building == building);

        private static double Production(GameSession session, Miner miner) =>
            session.Get<IGameParameterProvider>().GetCurrent<MinerProductionPerCycle>().For(miner).Calculate();

        /// <summary>The player taps the balloon that flies in (a frame later, for what it brings to show).</summary>
        private static void TapBalloon()
        {
            EngineLoop.RunFrames(2);
            Object.FindObjectOfType<BonusBalloonView>().OnTap();
            EngineLoop.RunFrames(3);
        }

        /// <summary>The player reaches miner level 5, from where the balloons the planner proposes offer bonuses, and taps them,
        /// refusing each in its window, until one offers an earnings bonus: its window is left open.</summary>
        private static BonusBalloonOffer EarningsBalloon(GameSession session)
        {
            Player.MergeUpTo(session, 5);
            // The new miner's window closed, then the offer that follows it.
            Player.CloseAll(session);
            Player.CloseAll(session);
            BalloonOffer offer = null;
            session.Get<BalloonOfferProposed>().AddListener((proposed, animate) => offer = proposed);
            for (var refused = 0; ; refused++)
            {
                session.Get<IBalloonPlanner>().ForceBalloonProposition();
                TapBalloon();
                if ((offer as BonusBalloonOffer)?.Bonus is MultiplyEarningsBonus) return (BonusBalloonOffer) offer;
                Assert.True(refused < 5 && GameHost.Click("BalloonBonusWindow.Close"), "no earnings bonus offered");
                EngineLoop.RunFrames(3);
            }
        }
    }
}
