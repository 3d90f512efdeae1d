using System;
using System.Linq;
using System.Threading.Tasks;
using Facebook.Unity;
using Fenradex.Player;
using Fenradex.Socials.Views;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PlayFabCustom;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Leaderboards;
using GalraLio.PowerMiners.Leaderboards.Domain;
using GalraLio.PowerMiners.Statistics.Logic;
using GalraLio.Shared.Player;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using LanvoVel.Player.Saves;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 18 (socials), 19 (leaderboards) and 20 (statistics).</summary>
    public class SocialsTests
    {
        private static T Await<T>(GameSession session, Task<T> task)
        {
            Assert.True(session.RunUntil(() => task.IsCompleted, 300), "task did not complete");
            return task.GetAwaiter().GetResult();
        }

        /// <summary>Raises mine 1's merged maximum to the level by merging two miners of the level below, as the player does.</summary>
        private static void MergeUpTo(GameSession session, int level)
        {
            OffersAndTutorialsTests.CompleteMineScene();
            OffersAndTutorialsTests.MergeUpTo(session, level);
        }

        [Fact]
        public void Socials()
        {
            FB.ResetStandIn();
            try
            {
                string dataDir, playFabId;
                using (var session = new GameSession())
                {
                    dataDir = session.DataDir;
                    // A guest is logged in to PlayFab with the device id and gets a guest name, stored online.
                    var sessionData = session.Get<SessionData>();
                    Assert.True(sessionData.IsInit);
                    playFabId = sessionData.Id;
                    Assert.False(string.IsNullOrEmpty(playFabId));
                    var names = session.Get<IPlayerNameProvider>();
                    var guestName = Await(session, names.LoadName());
                    Assert.StartsWith("Guest", guestName);
                    Assert.Equal(guestName, Await(session, PlayFabAsync.GetDisplayName()));
                    var avatars = session.Get<IPlayerAvatarProvider>();
                    Assert.Null(Await(session, avatars.GetAvatar()));

                    // The player links Facebook with the button: the Facebook account is joined to this PlayFab
                    // account, whose name and avatar now come from Facebook.
                    var go = new GameObject("LinkFacebook");
                    var button = go.AddComponent<Button>();
                    go.AddComponent<LinkFacebookButton>();
                    session.RunUntil(() => false, 2);
                    Assert.True(go.activeSelf);
                    bool nameUpdated = false, avatarUpdated = false;
                    names.Updated += () => nameUpdated = true;
                    avatars.Updated += () => avatarUpdated = true;
                    button.onClick.Invoke();
                    Assert.True(session.RunUntil(() => nameUpdated && avatarUpdated, 300), "name or avatar not updated after the Facebook link");
                    Assert.True(FB.IsLoggedIn);
                    Assert.False(go.activeSelf);
                    Assert.Equal(playFabId, sessionData.Id);
                    Assert.Equal("Local Player", Await(session, names.LoadName()));
                    Assert.Equal("Local Player", Await(session, PlayFabAsync.GetDisplayName()));
                    Assert.Equal("local-user", Await(session, PlayFabAsync.GetDisplayUrl()));
                    Assert.NotNull(Await(session, avatars.GetAvatar()));
                }

                // Next launch, still logged in to Facebook: PlayFab is reached through Facebook, same account.
                using (var session = new GameSession(dataDir, freshServer: false))
                {
                    Assert.Equal(playFabId, session.Get<SessionData>().Id);
                    Assert.Equal("Local Player", Await(session, session.Get<IPlayerNameProvider>().LoadName()));
                }
            }
            finally
            {
                FB.ResetStandIn();
            }
        }

        [Fact]
        public void PlayerNameRulesAreKept()
        {
            using (var session = new GameSession())
            {
                var names = session.Get<IPlayerNameProvider>();
                var guestName = Await(session, names.LoadName());

                var empty = Await(session, names.UpdateName("   "));
                var tooShort = Await(session, names.UpdateName("Al"));
                Assert.False(empty.IsSuccessful);
                Assert.False(tooShort.IsSuccessful);
                Assert.NotEqual(empty.ErrorMessage, tooShort.ErrorMessage);
                Assert.Equal(guestName, Await(session, PlayFabAsync.GetDisplayName()));

                Assert.True(Await(session, names.UpdateName("Bob")).IsSuccessful);
                Assert.Equal("Bob", Await(session, names.LoadName()));
                Assert.Equal("Bob", Await(session, PlayFabAsync.GetDisplayName()));
            }
        }

        [Fact]
        public void Leaderboards()
        {
            using (var session = new GameSession())
            {
                var leaderboard = session.Get<ILeaderboard>();
                var wallet = session.Get<IWallet>();
                // Locked below the unlock level: nothing is sent or read.
                MergeUpTo(session, 3);
                session.RunSeconds(2);
                Assert.Equal(LeaderboardState.Loading, leaderboard.State);
                Assert.Null(leaderboard.Player);

                MergeUpTo(session, 4);
                var account = wallet.GetAccount(CurrencyType.IdleCoins);
                var lifetimeBefore = (double) (account.Spent + account.Amount);
                Assert.True(session.RunUntil(() => leaderboard.State == LeaderboardState.Loaded, 300), "leaderboard not loaded");
                var lifetimeAfter = (double) (account.Spent + account.Amount);
                var name = Await(session, session.Get<IPlayerNameProvider>().LoadName());
                Assert.NotNull(leaderboard.Player);
                Assert.Equal(session.Get<SessionData>().Id, leaderboard.Player.Id);
                Assert.Equal(name, leaderboard.Player.PlayerName);
                // The player's lifetime coins (spent and held) as sent when the board was refreshed.
                Assert.InRange(leaderboard.Player.Score, Math.Floor(lifetimeBefore), Math.Ceiling(lifetimeAfter));
                var top = leaderboard.TopPlayers.ToList();
                Assert.Contains(top, item => item.Id == leaderboard.Player.Id);

                // The board as PlayFab holds it.
                var board = Await(session, PlayFabAsync.GetLeaderboardTop("LifeTimeProfit", 10));
                Assert.Contains(board.Leaderboard, entry => entry.PlayFabId == leaderboard.Player.Id);
            }
        }

        [Fact]
        public void Statistics()
        {
            string dataDir;
            using (var session = OffersAndTutorialsTests.StartPastInitialTutorial())
            {
                dataDir = session.DataDir;
                var statistics = session.Get<IGameStatistics>();
                Assert.Equal(0, statistics.TotalMineTaps);
                Assert.Equal(0, statistics.TotalConveyorTaps);
                Assert.Equal(0, statistics.TotalMerges);

                // The mine's view comes with the town's mine prefab, a blank placeholder here: its tap signal is sent as MineView.Tap does.
                session.Get<Tapped>().Dispatch(TapType.Mine);
                session.Get<Tapped>().Dispatch(TapType.Mine);
                Object.FindObjectOfType<ConveyorView>().Tap();
                MergeUpTo(session, 2);
                session.RunSeconds(1);

                Assert.Equal(2, statistics.TotalMineTaps);
                Assert.Equal(1, statistics.TotalConveyorTaps);
                Assert.Equal(1, statistics.TotalMerges);
                Assert.True(statistics.TotalSpentTime >= TimeSpan.Zero && statistics.TotalSpentTime < TimeSpan.FromMinutes(5));
                var savedAt = DateTime.UtcNow;
                session.Get<IWallet>().Spend(1.Of<IdleCoins>(), "test");
                Assert.True(OffersAndTutorialsTests.RunUntilSaved(session, savedAt), "not saved");
            }

            // They are kept in the save.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var statistics = session.Get<IGameStatistics>();
                Assert.Equal(2, statistics.TotalMineTaps);
                Assert.Equal(1, statistics.TotalConveyorTaps);
                Assert.Equal(1, statistics.TotalMerges);
            }
        }
    }
}
