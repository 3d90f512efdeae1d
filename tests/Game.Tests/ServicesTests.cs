using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using Fenradex.Advertising;
using Fenradex.DailyLogin;
using Firebase.Analytics;
using GameAnalyticsSDK;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.DailyLogin.Views;
using GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using PlayFab;
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    public class ServicesTests
    {
        [Fact]
        public void DailyLogin()
        {
            var dataDir = GameSession.PastInitialTutorial();
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                // Locked until the first mine holds a miner of the configured level (3).
                var dailyLogin = session.Get<IDailyLogin>();
                Assert.False(dailyLogin.IsNextRewardAvailable);
                Player.MergeUpTo(session, 3);
                Assert.True(dailyLogin.IsNextRewardAvailable);
                session.SaveNow();
            }

            // On return the window opens at start; its claim gives day 1 (500 coins), and not twice the same day.
            ClaimInWindow(dataDir, CurrencyType.IdleCoins, 500, claimedDays: 1);
            // A day later (the last claim moved back a day in the save) the streak goes on: day 2 (10 gems).
            GameSession.EditSave(dataDir, save =>
            {
                var dailyLogin = save["components"]["DailyLogin"];
                dailyLogin["LastRewardDate"] = dailyLogin.Value<DateTime>("LastRewardDate").AddDays(-1);
            });
            ClaimInWindow(dataDir, CurrencyType.Gems, 10, claimedDays: 2);
        }

        [Fact]
        public void DailyLoginBonusLastsOverARestart()
        {
            // Day 5 is due (4 days claimed, the last a day ago) for a player with a level 3 miner.
            var dataDir = GameSession.PastInitialTutorial();
            GameSession.EditSave(dataDir, save =>
            {
                save["components"]["Mines"]["Mines"][0]["MergedMaximum"] = 3;
                save["components"]["DailyLogin"]["LastRewardNumber"] = 4;
                save["components"]["DailyLogin"]["LastRewardDate"] = DateTime.UtcNow.AddDays(-1).AddMinutes(-1);
            });
            Func<Bonus, bool> doubleEarnings = bonus => bonus is MultiplyEarningsBonus;
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                Assert.True(session.RunUntil(() => UnityEngine.Object.FindObjectOfType<DailyLoginWindow>() != null, 300), "the daily login window did not open");
                var bonuses = session.Get<IBonusActivator>();
                Assert.False(bonuses.IsAnyActiveThat(doubleEarnings));
                Assert.True(GameHost.Click("DailyLoginWindow.GiveReward"));
                Assert.True(session.RunUntil(() => UnityEngine.Object.FindObjectOfType<DailyLoginWindow>() == null, 300), "the window did not close");
                Assert.True(bonuses.IsAnyActiveThat(doubleEarnings));
                session.SaveNow();
            }

            // The claimed bonus (30 minutes of double earnings) is active again after a restart.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                Assert.True(session.Get<IBonusActivator>().IsAnyActiveThat(doubleEarnings));
            }
        }

        /// <summary>Starts the returning player, claims in the daily login window the game opens, and checks the reward and streak.</summary>
        private static void ClaimInWindow(string dataDir, CurrencyType currency, int amount, int claimedDays)
        {
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var dailyLogin = session.Get<IDailyLogin>();
                Assert.True(session.RunUntil(() => UnityEngine.Object.FindObjectOfType<DailyLoginWindow>() != null, 300), "the daily login window did not open");
                var received = new List<double>();
                session.Get<AccountValueChanged>().AddListener(args =>
                {
                    if (args.TransactionInfo?.Info == "daily.login") received.Add(args.Type == currency ? (double) args.Delta : double.NaN);
                });

                Assert.True(GameHost.Click("DailyLoginWindow.GiveReward"));
                Assert.True(session.RunUntil(() => UnityEngine.Object.FindObjectOfType<DailyLoginWindow>() == null, 300), "the window did not close");
                Assert.Equal(new[] { (double) amount }, received);
                Assert.Equal(claimedDays, dailyLogin.Items.Count(item => item.IsClaimed));
                Assert.False(dailyLogin.IsNextRewardAvailable);
                Assert.InRange(dailyLogin.TimeToNextReward, TimeSpan.FromHours(23.9), TimeSpan.FromHours(24));

                var again = dailyLogin.GiveReward();
                session.RunUntil(() => again.IsCompleted, 60);
                Assert.Single(received);
                session.SaveNow();
            }
        }

        [Fact]
        public void Notifications()
        {
            var given = new List<string>();
            Action<LogType, string> onLog = (type, text) =>
            {
                // What UnityNotificationsService logs of each notification it is given (the editor platform only logs).
                if (text.StartsWith("scheduling notification for ")) given.Add(text.Substring(0, text.IndexOf("; platform:", StringComparison.Ordinal)));
            };
            UnityEngine.Debug.MessageLogged += onLog;
            try
            {
                using (var session = new GameSession())
                {
                    // At start the planner gives the service each retention notification of the config, localized.
                    var expected = new[]
                    {
                        "scheduling notification for 1.00:00:00: [retention_1d] Your miners are waiting: The conveyor is full. Come back and collect your coins! (retention)",
                        "scheduling notification for 3.00:00:00: [retention_3d] The mine misses you: New miners are ready to merge. Dig deeper! (retention)",
                        "scheduling notification for 7.00:00:00: [retention_7d] Come back to your mines: Your town is waiting for new buildings (retention)",
                    };
                    Assert.Equal(expected, given);

                    // Going to the background plans nothing; coming back plans them all again from that moment.
                    given.Clear();
                    var paused = session.Get<ApplicationPaused>();
                    paused.Dispatch(true);
                    Assert.Empty(given);
                    paused.Dispatch(false);
                    Assert.Equal(expected, given);
                }
            }
            finally
            {
                UnityEngine.Debug.MessageLogged -= onLog;
            }
        }

        [Fact]
        public void Advertising()
        {
            using (var session = new GameSession())
            {
                var advertiser = session.Get<IAdvertiser>();
                Assert.True(session.RunUntil(() => advertiser.HasRewardedVideos, 60), "no rewarded video available");
                var watched = new List<string>();
                session.Get<RewardedAdWatched>().AddListener((result, placement) => watched.Add(result + " " + placement));
                var shop = session.Get<IShop>();
                var doubleIncome = session.Get<IDoubleIncomeProvider>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var gems = session.Get<IWallet>().GetAmountOf(CurrencyType.Gems);

                // Double income for an ad, as the boost button buys it: an ad closed before its end gives nothing.
                IronSource.Agent.SkipNextRewardedVideo();
                Assert.False(session.Await(shop.TryBuy(shop.PrepareItem(new DoubleIncomeEverywhereShopItem()), true)));
                Assert.False(doubleIncome.GetStateAt(mine).IsActive);

                // A watched ad gives it, for no gems.
                Assert.True(session.Await(shop.TryBuy(shop.PrepareItem(new DoubleIncomeEverywhereShopItem()), true)));
                Assert.True(doubleIncome.GetStateAt(mine).IsActive);
                Assert.Equal(gems, session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
                Assert.Equal(new[] { "Closed DoubleIncomeEverywhere", "Watched DoubleIncomeEverywhere" }, watched);
            }
        }

        [Fact]
        public void InterstitialsNeedALevel5MinerAndKeepToTheHourlyCap()
        {
            var dataDir = GameSession.PastInitialTutorial();
            GameSession.EditSave(dataDir, save => save["components"]["Mines"]["Mines"][0]["MergedMaximum"] = 4);
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var interstitials = new List<string>();
                session.Get<InterstitialAdWatched>().AddListener((result, placement) => interstitials.Add(result + " " + placement));
                Assert.True(session.RunUntil(() => session.Get<IAdvertiser>().HasInterstitialVideos, 60), "no interstitial loaded");

                // Below a level 5 miner, closing a mapped window (offline earnings: every time, 2 an hour) shows none.
                CollectOfflineEarnings(session);
                Assert.Empty(interstitials);

                var shown = IronSource.Agent.InterstitialsShown;
                Player.MergeUpTo(session, 5);
                CollectOfflineEarnings(session);
                CollectOfflineEarnings(session);
                Assert.Equal(new[] { "Watched OfflineEarnings", "Watched OfflineEarnings" }, interstitials);
                Assert.Equal(shown + 2, IronSource.Agent.InterstitialsShown);

                // A third within the hour: an interstitial is loaded, but none is shown.
                Assert.True(session.Get<IAdvertiser>().HasInterstitialVideos);
                CollectOfflineEarnings(session);
                Assert.Equal(2, interstitials.Count);
                Assert.Equal(shown + 2, IronSource.Agent.InterstitialsShown);
            }
        }

        /// <summary>Opens the offline earnings window as the game does on return and collects, then lets any ad run.</summary>
        private static void CollectOfflineEarnings(GameSession session)
        {
            session.Get<UiBuilder>().CreateWindowWithOptions<OfflineEarningsWindow>(new OfflineEarningsWindowOptions { Earned = 10.Of<IdleCoins>(), OfflineTime = TimeSpan.FromHours(1) });
            Assert.True(session.RunUntil(() => GameHost.Click("OfflineEarningsWindow.Collect"), 30));
            session.RunUntil(() => UnityEngine.Object.FindObjectOfType<OfflineEarningsWindow>() == null, 60);
            session.RunSeconds(0.5f);
        }

        [Fact]
        public void Analytics()
        {
            FirebaseAnalytics.ClearRecorded();
            GameAnalytics.ClearRecorded();
            using (var session = new GameSession())
            {
                // The start-up time (a game event with a number) reached the platforms that take it.
                Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "GameStarted" && e.Parameters.Single().Name == "time_ms");
                Assert.Contains(GameAnalytics.RecordedEvents, e => e.Kind == "design" && e.Name == "GameStarted");
                Assert.Contains(PlayFabLocalServer.CurrentPlayerEvents, e => e.EventName == "GameStarted");
                // The session tracker's session start, with the play times that events carry from then on.
                Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "StartSession" && e.Parameters.Any(p => p.Name == "totalPlaytime"));

                // A new miner level (a merge) is routed to every platform; GameAnalytics takes no such event.
                FirebaseAnalytics.ClearRecorded();
                AppsFlyer.ClearRecorded();
                GameAnalytics.ClearRecorded();
                var facebookBefore = FB.LoggedAppEvents.Count;
                var playFabBefore = PlayFabLocalServer.CurrentPlayerEvents.Count;
                Player.MergeUpTo(session, 2);

                Assert.Contains(FirebaseAnalytics.LoggedEvents, e => e.Name == "MinerUnlocked" && e.Parameters.Any(p => p.Name == "level" && Equals(p.Value, 2L)));
                Assert.Contains(AppsFlyer.TrackedEvents, e => e.Name == "MinerUnlocked" && e.Values["level"] == "2");
                Assert.Contains(AppsFlyer.TrackedEvents, e => e.Name == "MinerUnlocked02");
                var facebook = FB.LoggedAppEvents.Skip(facebookBefore).ToList();
                Assert.Contains(facebook, e => e.Name == "MinerUnlocked" && Equals(e.Parameters["level"], 2));
                Assert.Contains(facebook, e => e.Name == "fb_mobile_level_achieved" && Equals(e.Parameters["fb_level"], 2));
                Assert.Contains(PlayFabLocalServer.CurrentPlayerEvents.Skip(playFabBefore), e => e.EventName == "MinerUnlocked" && Equals(e.Body["level"], "2"));
                Assert.DoesNotContain(GameAnalytics.RecordedEvents, e => e.Name.StartsWith("MinerUnlocked"));
            }
        }
    }
}
