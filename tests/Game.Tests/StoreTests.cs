/*
 * Drives the in-app store through a game session whose purchases are controlled by TestPurchasing.
 * ApproveNextPurchase lets the next purchase be paid, and PaidTransactions and
 * UnconfirmedPurchases show what happened. Outcomes are observed through the InAppItemBought and
 * InAppItemBuyFailed signals, the processing windows, and the gem and gold balances. The
 * redelivery test also attaches a log handler to catch PlayFab's validation error message.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Shop.Store;
using GalraLio.Core.Shop.Store.Views;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    public class StoreTests
    {
        /// <summary>
        /// Id of the gem pack that the store must list and that reported failures must name.
        /// </summary>
        private const string GemsProduct = "com.galralio.powerminers.gems.small";

        [Fact]
        public void StoreInitialisesProductsSellsTheSoftPackAndAnUnpaidPurchaseGivesNothing()
        {
            TestPurchasing.Reset();
            using (var session = new GameSession())
            {
                var store = session.Get<IInAppStore>();
                var wallet = session.Get<IWallet>();
                var ui = session.Get<UiBuilder>();
                Assert.True(store.IsInitialized);
                var inApps = store.AllItems.Where(i => !i.HasSoftPrice).ToList();
                Assert.Contains(inApps, i => i.Id == GemsProduct);
                // Each in-app item must carry a purchasing product with the same id; the ?. makes
                // a missing product fail the equality instead of throwing.
                Assert.All(inApps, i => Assert.Equal(i.Id, i.Product?.definition.id));
                Assert.All(inApps, i => Assert.False(string.IsNullOrEmpty(i.Product.metadata.localizedPriceString)));

                // The soft-priced pack is paid with gems through the shop and gives its gold.
                var pack = (CurrencyStoreItem) store.AllItems.Single(i => i.HasSoftPrice);
                // 100 gems are added to cover the pack's gem price.
                wallet.Add(100.Of<Gems>(), "test");
                var gems = wallet.GetAmountOf(CurrencyType.Gems);
                var gold = wallet.GetAmountOf(CurrencyType.Gold);
                store.Buy(pack);
                Assert.True(session.RunUntil(() => wallet.GetAmountOf(CurrencyType.Gold) > gold, 120), "the pack's gold was not given");
                // Gold rises by exactly the pack's amount and gems fall by its soft price; e.g.
                // 110 gems and a 50-gem pack leave 60.
                Assert.Equal((double) (gold + pack.Currency.Amount), (double) wallet.GetAmountOf(CurrencyType.Gold));
                Assert.Equal((double) (gems - pack.SoftPrice.Currency.Amount), (double) wallet.GetAmountOf(CurrencyType.Gems));
                Player.CloseAll(session);

                // An in-app product, the store panel's first gem pack: the store answers unpaid, the purchase fails and gives nothing.
                var failures = Record(session.Get<InAppItemBuyFailed>());
                var bought = new List<Product>();
                session.Get<InAppItemBought>().AddListener(bought.Add);
                gems = wallet.GetAmountOf(CurrencyType.Gems);
                // Buying from the panel's first gem item, not through store.Buy, takes the UI path
                // that opens the processing window.
                Object.FindObjectOfType<GemsGridStorePanelItem>().Items.First().TryBuy();
                Assert.True(ui.IsWindowOpened<InAppProcessingWindow>());
                Assert.True(session.RunUntil(() => failures.Count > 0, 60));
                // With no approval given, the purchase fails as a declined payment.
                Assert.Equal(InAppPurchaseFailureReason.PaymentDeclined, failures.Single().Reason);
                Assert.Equal(GemsProduct, failures.Single().Product.definition.id);
                session.RunUntil(() => false, 5);
                Assert.False(ui.IsWindowOpened<InAppProcessingWindow>());
                Assert.True(ui.IsWindowOpened<InAppProcessingFailedWindow>());
                Assert.Empty(bought);
                // No transaction was paid.
                Assert.Empty(TestPurchasing.PaidTransactions);
                Assert.Equal(gems, wallet.GetAmountOf(CurrencyType.Gems));
            }
        }

        /// <summary>
        /// A purchase that is paid but fails receipt validation must give no gems and stay
        /// unconfirmed. When the store offers it again on the next start, it must again give
        /// nothing.
        /// </summary>
        [Fact]
        public void PaidPurchaseWhoseReceiptDoesNotValidateGivesNothingEvenWhenRedelivered()
        {
            TestPurchasing.Reset();
            var logs = new List<string>();
            // Log messages may arrive on other threads, so the list is locked both when adding and
            // when reading.
            Application.LogCallback log = (message, stackTrace, type) => { lock (logs) logs.Add(message); };
            try
            {
                string dataDir;
                double gems;
                using (var session = new GameSession())
                {
                    dataDir = session.DataDir;
                    var store = session.Get<IInAppStore>();
                    var wallet = session.Get<IWallet>();
                    var ui = session.Get<UiBuilder>();
                    var failures = Record(session.Get<InAppItemBuyFailed>());
                    var bought = new List<Product>();
                    session.Get<InAppItemBought>().AddListener(bought.Add);
                    gems = wallet.GetAmountOf(CurrencyType.Gems);

                    // Paid (the test's own approval), but the server has no store to check the receipt against.
                    TestPurchasing.ApproveNextPurchase();
                    store.Buy(store.AllItems.Single(i => i.Id == GemsProduct));
                    Assert.True(session.RunUntil(() => failures.Count > 0, 120), "the purchase did not end");
                    // Exactly one transaction was paid, unlike in the unpaid case.
                    Assert.Single(TestPurchasing.PaidTransactions);
                    Assert.Equal(InAppPurchaseFailureReason.ValidationDeclined, failures.Single().Reason);
                    session.RunUntil(() => false, 5);
                    Assert.False(ui.IsWindowOpened<InAppProcessingWindow>());
                    Assert.True(ui.IsWindowOpened<InAppProcessingFailedWindow>());
                    Assert.Empty(bought);
                    Assert.Equal(gems, (double) wallet.GetAmountOf(CurrencyType.Gems));
                    // Not confirmed: the store will offer the transaction again.
                    Assert.Contains(GemsProduct, TestPurchasing.UnconfirmedPurchases);
                }

                // On the next start the store offers the unconfirmed transaction again: it is validated again and
                // again gives nothing.
                Application.logMessageReceived += log;
                using (var session = new GameSession(dataDir, freshServer: false))
                {
                    var bought = new List<Product>();
                    session.Get<InAppItemBought>().AddListener(bought.Add);
                    // The second validation shows only as a log line starting with "PlayFab
                    // validation Error Code", so the test waits for that line.
                    Assert.True(session.RunUntil(() => { lock (logs) return logs.Any(l => l.StartsWith("PlayFab validation Error Code")); }, 300),
                        "the redelivered purchase was not validated");
                    // One more second gives any late grant time to show before checking that
                    // nothing was bought.
                    session.RunSeconds(1);
                    Assert.Empty(bought);
                    Assert.Equal(gems, (double) session.Get<IWallet>().GetAmountOf(CurrencyType.Gems));
                    Assert.Contains(GemsProduct, TestPurchasing.UnconfirmedPurchases);
                }
            }
            finally
            {
                // Detached and reset in finally, so later tests neither receive these messages nor
                // inherit the unconfirmed purchase.
                Application.logMessageReceived -= log;
                TestPurchasing.Reset();
            }
        }

        /// <summary>
        /// Restore does nothing on the default test platform: no processing signal, no finish and
        /// no window. With the platform set to iPhone it starts at once and shows the processing
        /// window until the store answers true, then closes it. The platform is put back in
        /// finally.
        /// </summary>
        [Fact]
        public void RestoreRunsOnlyOnApplePlatformsAndShowsProgressUntilTheStoreAnswers()
        {
            using (var session = new GameSession())
            {
                var store = session.Get<IInAppStore>();
                var ui = session.Get<UiBuilder>();
                var started = 0;
                var finished = new List<bool>();
                session.Get<RestorePurchasesProcessing>().AddListener(() => started++);
                session.Get<RestorePurchasesFinished>().AddListener(finished.Add);

                store.Restore();
                session.RunUntil(() => false, 5);
                Assert.Equal(0, started);
                Assert.Empty(finished);
                Assert.False(ui.IsWindowOpened<InAppProcessingWindow>());

                var platform = Application.platform;
                try
                {
                    Application.platform = RuntimePlatform.IPhonePlayer;
                    store.Restore();
                    // Checked right after the call without running the session, so the processing
                    // signal must be raised synchronously by Restore.
                    Assert.Equal(1, started);
                    Assert.True(ui.IsWindowOpened<InAppProcessingWindow>());
                    Assert.True(session.RunUntil(() => finished.Count > 0, 60));
                    // The store reports a successful restore.
                    Assert.True(finished.Single());
                    session.RunUntil(() => false, 5);
                    Assert.False(ui.IsWindowOpened<InAppProcessingWindow>());
                }
                finally
                {
                    Application.platform = platform;
                }
            }
        }

        /// <summary>
        /// Returns a list that the failure signal fills as failures arrive.
        /// </summary>
        private static List<InAppItemBuyFailedArgs> Record(InAppItemBuyFailed signal)
        {
            var list = new List<InAppItemBuyFailedArgs>();
            signal.AddListener(list.Add);
            return list;
        }
    }
}
