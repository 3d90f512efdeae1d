/*
 * Covers PlayFab login, player names and avatars, Facebook linking, the lifetime-coins leaderboard
 * and gameplay statistics. Each test drives a GameSession and waits on the providers' async calls
 * through session.Await. Tests that must outlast a restart keep the first session's DataDir and
 * open a second GameSession on it with freshServer set to false. That way the second launch reuses
 * the same saved data and server account. Values are read back through PlayFabAsync to check what
 * PlayFab holds, not only what the local providers return.
 */
using System;
using System.Linq;
using Facebook.Unity;
using Fenradex.Player;
using Fenradex.Player.Views;
using Fenradex.Socials.Views;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PlayFabCustom;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Leaderboards;
using GalraLio.PowerMiners.Leaderboards.Domain;
using GalraLio.PowerMiners.Statistics.Logic;
using GalraLio.PowerMiners.Statistics.Views;
using GalraLio.Shared.Player;
using GalraLio.Utils;
using LanvoVel.Player.Saves;
using PowerMiners.Views.Ui.Windows;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    /// <summary>Jobs 18 (socials), 19 (leaderboards) and 20 (statistics).</summary>
    public class SocialsTests
    {
        [Fact]
        public void Socials()
        {
            // Reset both before the test and in finally, so a Facebook login made here does not
            // carry into other tests even when an assertion fails.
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
                    // The PlayFab id from the first login is kept to check that linking and
                    // relaunching both keep the same account.
                    playFabId = sessionData.Id;
                    Assert.False(string.IsNullOrEmpty(playFabId));
                    var names = session.Get<IPlayerNameProvider>();
                    var guestName = session.Await(names.LoadName());
                    Assert.StartsWith("Guest", guestName);
                    Assert.Equal(guestName, session.Await(PlayFabAsync.GetDisplayName()));
                    var avatars = session.Get<IPlayerAvatarProvider>();
                    // A guest has no avatar yet.
                    Assert.Null(session.Await(avatars.GetAvatar()));

                    // The player links Facebook with the settings' button: the Facebook account is joined to this PlayFab
                    // account, whose name and avatar now come from Facebook.
                    Assert.True(Player.Press<SettingsButton>());
                    // The link button is found before pressing so its active state can be checked
                    // once linking is done.
                    var link = Object.FindObjectOfType<LinkFacebookButton>();
                    bool nameUpdated = false, avatarUpdated = false;
                    // Subscribing before the press means an update raised during the link is not
                    // missed.
                    names.Updated += () => nameUpdated = true;
                    avatars.Updated += () => avatarUpdated = true;
                    Assert.True(Player.Press<LinkFacebookButton>());
                    Assert.True(session.RunUntil(() => nameUpdated && avatarUpdated, 300), "name or avatar not updated after the Facebook link");
                    Assert.True(FB.IsLoggedIn);
                    // Once linked, the link button is hidden.
                    Assert.False(link.gameObject.activeSelf);
                    Assert.Equal(playFabId, sessionData.Id);
                    Assert.Equal("Local Player", session.Await(names.LoadName()));
                    Assert.Equal("Local Player", session.Await(PlayFabAsync.GetDisplayName()));
                    Assert.Equal("local-user", session.Await(PlayFabAsync.GetDisplayUrl()));
                    Assert.NotNull(session.Await(avatars.GetAvatar()));
                    // The profile window shows the name.
                    Assert.True(Player.Press<ProfileWindowOpener>());
                    // The indicator's text is polled until it matches instead of being read once.
                    Assert.True(session.RunUntil(() => Object.FindObjectOfType<PlayerNameIndicator>().GetComponent<TMP_Text>().text == "Local Player", 30));
                }

                // Next launch, still logged in to Facebook: PlayFab is reached through Facebook, same account.
                using (var session = new GameSession(dataDir, freshServer: false))
                {
                    Assert.Equal(playFabId, session.Get<SessionData>().Id);
                    Assert.Equal("Local Player", session.Await(session.Get<IPlayerNameProvider>().LoadName()));
                }
            }
            finally
            {
                FB.ResetStandIn();
            }
        }

        /// <summary>
        /// Blank and too-short names are refused with different error messages and leave PlayFab's
        /// display name unchanged. The three-letter "Bob" is accepted, while the two-letter "Al" is
        /// refused.
        /// </summary>
        [Fact]
        public void PlayerNameRulesAreKept()
        {
            using (var session = new GameSession())
            {
                var names = session.Get<IPlayerNameProvider>();
                var guestName = session.Await(names.LoadName());

                // A name of only spaces counts as empty.
                var empty = session.Await(names.UpdateName("   "));
                var tooShort = session.Await(names.UpdateName("Al"));
                Assert.False(empty.IsSuccessful);
                Assert.False(tooShort.IsSuccessful);
                Assert.NotEqual(empty.ErrorMessage, tooShort.ErrorMessage);
                Assert.Equal(guestName, session.Await(PlayFabAsync.GetDisplayName()));

                Assert.True(session.Await(names.UpdateName("Bob")).IsSuccessful);
                Assert.Equal("Bob", session.Await(names.LoadName()));
                Assert.Equal("Bob", session.Await(PlayFabAsync.GetDisplayName()));
            }
        }

        /// <summary>
        /// The board stays in Loading until merging reaches the unlock level: merging up to 3 keeps
        /// it locked and merging up to 4 unlocks it.
        /// </summary>
        [Fact]
        public void Leaderboards()
        {
            using (var session = new GameSession())
            {
                var leaderboard = session.Get<ILeaderboard>();
                var wallet = session.Get<IWallet>();
                // Locked below the unlock level: nothing is sent or read.
                Player.MergeUpTo(session, 3);
                // Two seconds give any send triggered by the level-3 merge time to change the
                // state before it is checked.
                session.RunSeconds(2);
                Assert.Equal(LeaderboardState.Loading, leaderboard.State);
                Assert.Null(leaderboard.Player);

                Player.MergeUpTo(session, 4);
                var account = wallet.GetAccount(CurrencyType.IdleCoins);
                // Lifetime coins are spent plus held. They are sampled before and after the load,
                // and the sent score must lie between the floor of the first sample and the
                // ceiling of the second.
                var lifetimeBefore = (double) (account.Spent + account.Amount);
                Assert.True(session.RunUntil(() => leaderboard.State == LeaderboardState.Loaded, 300), "leaderboard not loaded");
                var lifetimeAfter = (double) (account.Spent + account.Amount);
                var name = session.Await(session.Get<IPlayerNameProvider>().LoadName());
                Assert.NotNull(leaderboard.Player);
                Assert.Equal(session.Get<SessionData>().Id, leaderboard.Player.Id);
                Assert.Equal(name, leaderboard.Player.PlayerName);
                // The player's lifetime coins (spent and held) as sent when the board was refreshed.
                Assert.InRange(leaderboard.Player.Score, Math.Floor(lifetimeBefore), Math.Ceiling(lifetimeAfter));
                // The player's own entry must also be among the top players.
                var top = leaderboard.TopPlayers.ToList();
                Assert.Contains(top, item => item.Id == leaderboard.Player.Id);

                // The board as PlayFab holds it.
                var board = session.Await(PlayFabAsync.GetLeaderboardTop("LifeTimeProfit", 10));
                Assert.Contains(board.Leaderboard, entry => entry.PlayFabId == leaderboard.Player.Id);
            }
        }

        /// <summary>
        /// Starts past the initial tutorial, then makes two mine taps, one conveyor tap and one
        /// merge. It checks the counters and the profile window, waits for a save, and reopens the
        /// data directory to check that the counters were loaded back.
        /// </summary>
        [Fact]
        public void Statistics()
        {
            string dataDir;
            using (var session = new GameSession(GameSession.PastInitialTutorial()))
            {
                dataDir = session.DataDir;
                var statistics = session.Get<IGameStatistics>();
                Assert.Equal(0, statistics.TotalMineTaps);
                Assert.Equal(0, statistics.TotalConveyorTaps);
                Assert.Equal(0, statistics.TotalMerges);

                Object.FindObjectOfType<MineView>().Tap();
                Object.FindObjectOfType<MineView>().Tap();
                Object.FindObjectOfType<ConveyorView>().Tap();
                // Merging up to 2 counts as exactly one merge.
                Player.MergeUpTo(session, 2);
                session.RunSeconds(1);

                Assert.Equal(2, statistics.TotalMineTaps);
                Assert.Equal(1, statistics.TotalConveyorTaps);
                Assert.Equal(1, statistics.TotalMerges);
                // The spent time only has to be non-negative and under five minutes.
                Assert.True(statistics.TotalSpentTime >= TimeSpan.Zero && statistics.TotalSpentTime < TimeSpan.FromMinutes(5));
                // The profile window shows them.
                Assert.True(Player.Press<ProfileWindowOpener>());
                Assert.Equal("2", Object.FindObjectOfType<TotalMineTapsIndicator>().GetComponent<TMP_Text>().text);
                Assert.Equal("1", Object.FindObjectOfType<TotalMergesIndicator>().GetComponent<TMP_Text>().text);
                // The time is taken before a wallet change so that WaitForSave waits for a save
                // written after it. Spending one coin changes state, so a newer save is expected.
                var savedAt = DateTime.UtcNow;
                session.Get<IWallet>().Spend(1.Of<IdleCoins>(), "test");
                Assert.True(session.WaitForSave(savedAt), "not saved");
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
