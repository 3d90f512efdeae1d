/*
 * Tests that drive a real game session through wallet balance changes, direct rewards and their
 * pop-up, a remote reward stored in PlayFab user data, and a pending reward kept across a restart.
 * The cross-restart tests close one session and open another on the same data directory with
 * freshServer: false, so saved or server-side state carries over.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Remote.Views.Windows;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.MyGym.View.Rewards;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using Newtonsoft.Json;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine.UI;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class WalletAndRewardsTests
    {
        [Fact]
        public void Wallet()
        {
            using (var session = new GameSession())
            {
                var wallet = session.Get<IWallet>();
                var changes = new List<AccountChangedArgs>();
                session.Get<AccountValueChanged>().AddListener(changes.Add);
                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                // A new session starts with 10 gems, and the indicator's counter child shows the
                // same figure.
                Assert.Equal(10d, gems);
                // The gems indicator shows the balance.
                var counter = Object.FindObjectsOfType<CurrencyIndicator>().Single(i => i.name.StartsWith("Gems")).transform.Find("counter").GetComponent<TMP_Text>();
                Assert.Equal("10", counter.text);

                // After adding 40 the balance is 50, so spending 50 is allowed and 51 is not; the
                // failed spend throws and leaves the balance at 50.
                wallet.Add(40.Of<Gems>(), "test_add");
                Assert.Equal(gems + 40, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.True(wallet.CanSpend(50.Of<Gems>()));
                Assert.False(wallet.CanSpend(51.Of<Gems>()));
                Assert.ThrowsAny<Exception>(() => wallet.Spend(51.Of<Gems>(), "too_much"));
                Assert.Equal(gems + 40, (double) wallet.GetAmountOf(CurrencyType.Gems));

                // Spending 30 of 50 leaves Amount at 20 and records 30 in Spent.
                wallet.Spend(30.Of<Gems>(), "test_spend");
                var account = wallet.GetAccount(CurrencyType.Gems);
                Assert.Equal(20d, (double) account.Amount);
                Assert.Equal(30d, (double) account.Spent);
                // The indicator is only checked after the session runs for half a second, giving
                // it time to show the new balance.
                session.RunSeconds(0.5f);
                Assert.Equal("20", counter.text);

                // Exactly two events arrive, the add (+40) and the spend (-30), so the spend that
                // threw raised no event.
                Assert.Equal(2, changes.Count);
                Assert.All(changes, c => Assert.Equal(CurrencyType.Gems, c.Type));
                Assert.Equal(40d, (double) changes[0].Delta);
                Assert.Equal(TransactionType.Received, changes[0].TransactionInfo.Type);
                Assert.Equal(-30d, (double) changes[1].Delta);
                Assert.Equal(20d, (double) changes[1].Value);
                Assert.Equal("test_spend", changes[1].TransactionInfo.Info);
                Assert.Equal(TransactionType.Spend, changes[1].TransactionInfo.Type);
            }
        }

        [Fact]
        public void RemoteRewardIsGivenWhenItsWindowClosesAndOnlyOnce()
        {
            string dataDir;
            using (var session = new GameSession())
            {
                dataDir = session.DataDir;
                // Bucks is 0 here, which is why the window later lists two currencies rather than
                // three.
                var reward = JsonConvert.SerializeObject(new { Message = "Sorry for the outage", Gems = 25, Bucks = 0, Coins = 1000 });
                var written = false;
                // The reward is written under the "Reward" key; the success callback sets the flag
                // that the loop below waits on, and an error throws.
                PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = new Dictionary<string, string> { ["Reward"] = reward } },
                    result => written = true, error => throw new Exception(error.ErrorMessage));
                Assert.True(session.RunUntil(() => written, 60));
            }

            // Reopening on the same data directory with freshServer: false keeps the user data
            // written above, so the reward window is expected at startup.
            using (var session = new GameSession(dataDir, freshServer: false))
            {
                var wallet = session.Get<IWallet>();
                Assert.True(session.RunUntil(() => Object.FindObjectOfType<RemoteRewardsWindow>() != null, 120), "no remote rewards window");
                var window = Object.FindObjectOfType<RemoteRewardsWindow>();
                Assert.Equal("Sorry for the outage", window.Message);
                // The two listed currencies are the nonzero gems and coins.
                Assert.Equal(2, window.Currencies.Count);

                double gems = wallet.GetAmountOf(CurrencyType.Gems);
                double coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
                double gold = wallet.GetAmountOf(CurrencyType.Gold);
                window.Close();
                // This wait's result is not asserted; the checks below catch a timeout instead.
                // The reward's Coins value lands in IdleCoins, and Gold is unchanged.
                session.RunUntil(() => wallet.GetAmountOf(CurrencyType.Gems) == gems + 25, 120);
                Assert.Equal(gems + 25, (double) wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(coins + 1000, (double) wallet.GetAmountOf(CurrencyType.IdleCoins));
                Assert.Equal(gold, (double) wallet.GetAmountOf(CurrencyType.Gold));

                // The accepted reward is taken off the server, so the next start gives nothing.
                var removed = false;
                // The server is polled up to 20 times, each read waiting up to 10 seconds, because
                // the key may be removed some time after the reward is granted.
                for (var i = 0; i < 20 && !removed; i++)
                {
                    GetUserDataResult data = null;
                    // Read errors are ignored, so a failed read leaves data null and fails the
                    // assert below.
                    PlayFabClientAPI.GetUserData(new GetUserDataRequest(), r => data = r, e => { });
                    Assert.True(session.RunUntil(() => data != null, 10));
                    removed = !data.Data.ContainsKey("Reward");
                }
                Assert.True(removed, "the remote reward is still on the server");
            }
        }

        [Fact]
        public void Rewards()
        {
            using (var session = new GameSession())
            {
                var wallet = session.Get<IWallet>();
                double gold = wallet.GetAmountOf(CurrencyType.Gold);
                // The reward is credited at once, so the balance rises by 500 without running the
                // session.
                session.Get<IRewarder>().GiveReward(new CurrencyReward(500.Of<Gold>(), "test_reward"));
                Assert.Equal(gold + 500, (double) wallet.GetAmountOf(CurrencyType.Gold));

                // The pop-up is picked out by its "+500" text; SingleOrDefault gives null when
                // none matches and throws when several do.
                var popUp = Object.FindObjectsOfType<RewardsPopUp>().SingleOrDefault(p => p.GetComponentInChildren<Text>().text == "+500");
                Assert.NotNull(popUp);
                session.RunSeconds(2);
                // Unity's overloaded equality makes a destroyed pop-up compare equal to null.
                Assert.True(popUp == null, "the rewards pop-up stays after it has been shown");
            }
        }

        [Fact]
        public void RewardLeftPendingWhenTheGameStopsIsGivenAtTheNextStart()
        {
            var dataDir = GameSession.PastInitialTutorial();
            double gems;
            using (var session = new GameSession(dataDir))
            {
                gems = session.Get<IWallet>().GetAmountOf(CurrencyType.Gems);
                // The time is taken before the save so WaitForSave can require a save made after
                // it.
                var savedAt = DateTime.UtcNow;
                session.Get<IRewarder>().SaveDelayReward(new CurrencyReward(7.Of<Gems>(), "pending"));
                // Saving a delayed reward leaves the current balance unchanged.
                Assert.Equal(gems, (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
                Assert.True(session.WaitForSave(savedAt), "the pending reward was not saved");
            }

            using (var session = new GameSession(dataDir, freshServer: false))
            {
                // At the next start the 7 pending gems have been added.
                Assert.Equal(gems + 7, (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
            }
        }
    }
}
