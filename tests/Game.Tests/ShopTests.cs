/*
 * Exercises the shop end to end inside a live game session. Each test opens a GameSession, takes
 * the shop, wallet, UI builder and current mine from it, and buys things in three ways: directly,
 * through Player helpers, or by clicking named window buttons. The test then runs the session
 * until the expected window or balance change appears. Coin balances are compared as doubles with
 * a precision argument. Two private helpers hold the shared price-and-balance checks: AssertBuys
 * for a direct purchase and UpgradeThroughWindow for an upgrade bought from its window.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.Core.Shop.Store;
using GalraLio.Core.Shop.Views.Windows;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using Host;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using Xunit;

namespace Game.Tests
{
    public class ShopTests
    {
        /// <summary>
        /// Buys one item of each kind in turn from a balance topped up by 100000 coins. Each step
        /// snapshots the balance, price and counts first, then asserts the changes after the
        /// purchase.
        /// </summary>
        [Fact]
        public void ShopSellsMinersCellsConveyorAndMineUpgrades()
        {
            using (var session = new GameSession())
            {
                var shop = session.Get<IShop>();
                var wallet = session.Get<IWallet>();
                var ui = session.Get<UiBuilder>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                wallet.Add(100000.Of<IdleCoins>(), "test");

                // A miner: paid in coins, dropped in a crate, and the next one costs more.
                var miner = shop.GetAll<MinerShopItem>().Single(i => i.Id == "1.Miner.1");
                // The price is read before buying because the purchase raises it, and the later
                // assertion compares against this snapshot.
                var minerPrice = miner.CurrentPrice.Currency.Amount;
                // Counts cells that already hold a crate; after the buy, one more crate holding a
                // level-1 miner is expected, e.g. 2 before gives 3 after.
                var crates = mine.PurchasedCells.Count(c => c.Crate != null);
                AssertBuys(session, miner, minerPrice);
                Assert.Equal(crates + 1, mine.PurchasedCells.Count(c => c.Crate != null && c.Crate.Miner.Level == 1));
                Assert.True(miner.CurrentPrice.Currency.Amount > minerPrice);

                // A cell, as a tap on a locked cell does: the tile window's Buy unblocks it and the next cell goes on sale.
                var cell = shop.GetAll<CellShopItem>().Single(i => i.AvailableToBuy);
                var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
                var cellPrice = cell.CurrentPrice.Currency.Amount;
                var purchasedCells = mine.PurchasedCells.Count;
                // Dispatching TryPurchaseCell with the cell takes the route of a tap, which opens
                // the tile window instead of buying at once.
                session.Get<TryPurchaseCell>().Dispatch(cell.Cell);
                // RunUntil returns false if the condition is not met within its limit, which fails
                // the assertion.
                Assert.True(session.RunUntil(() => ui.IsWindowOpened<TryBuyTileWindow>(), 10));
                Assert.True(GameHost.Click("TryBuyTileWindow.Buy"));
                Assert.True(session.RunUntil(() => !ui.IsWindowOpened<TryBuyTileWindow>(), 30));
                // Compared as doubles to 6 decimal places; e.g. 99700 coins and a cell price of
                // 250 must leave 99450.
                Assert.Equal((double) (coins - cellPrice), (double) wallet.GetAmountOf(CurrencyType.IdleCoins), 6d);
                Assert.True(cell.Cell.Purchased);
                Assert.Equal(purchasedCells + 1, mine.PurchasedCells.Count);
                Assert.False(cell.AvailableToBuy);
                // The next cell put on sale is the one whose Id is one higher than the cell just
                // bought.
                Assert.Contains(shop.GetAll<CellShopItem>(), i => i.AvailableToBuy && i.Cell.Id == cell.Cell.Id + 1);

                // The conveyor and the mine's capacity, through their upgrade windows: a level up each, and the
                // window then shows the next level's price.
                var conveyor = shop.GetAll<UpgradeConveyorShopItem>().Single(i => i.Mine == mine);
                var conveyorLevel = mine.Conveyor.Level;
                // The helper returns the window after closing it, so its Price can still be
                // compared with the item's new price.
                var conveyorWindow = UpgradeThroughWindow<UpgradeConveyorWindow>(session, conveyor);
                Assert.Equal(conveyorLevel + 1, mine.Conveyor.Level);
                // After the level up, the item's CurrentPrice is the next level's price, and the
                // window must show that same value.
                Assert.Equal(conveyor.CurrentPrice.Currency.Amount, conveyorWindow.Price);

                var capacity = shop.GetAll<UpgradeMineCapacityShopItem>().Single(i => i.Mine == mine);
                var mineLevel = mine.MiningZone.Level;
                var mineWindow = UpgradeThroughWindow<UpgradeMineWindow>(session, capacity);
                Assert.Equal(mineLevel + 1, mine.MiningZone.Level);
                Assert.Equal(capacity.CurrentPrice.Currency.Amount, mineWindow.Price);
                // Exceptions collected by the engine loop during the whole test must be empty, so
                // one raised inside the game loop still fails the test.
                Assert.Empty(UnityEngine.EngineLoop.Exceptions);
            }
        }

        /// <summary>
        /// Three refusals in one session. Each checks that the balance is unchanged and that an
        /// info popup explains why. Each popup is closed before the next case so the next
        /// IsWindowOpened check is not met by the old popup.
        /// </summary>
        [Fact]
        public void LockedItemsAndMissingGemsBuyNothing()
        {
            using (var session = new GameSession())
            {
                var shop = session.Get<IShop>();
                var wallet = session.Get<IWallet>();
                var ui = session.Get<UiBuilder>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                wallet.Add(100000.Of<IdleCoins>(), "test");
                var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);

                // A miner above the merged maximum is locked: refused with the lock's message, nothing spent.
                var locked = shop.GetAll<MinerShopItem>().Single(i => i.Id == "1.Miner.2");
                Assert.False(locked.AvailableToBuy);
                // Player.Buy reports the refusal by returning false.
                Assert.False(Player.Buy(session, locked));
                Assert.Equal(coins, wallet.GetAmountOf(CurrencyType.IdleCoins));
                Assert.True(ui.IsWindowOpened<InfoPopUp>());
                Player.CloseAll(session);

                // No free cell: a miner cannot be bought, and the player is told why.
                while (mine.GetEmptyCell() != null)
                    mine.PlaceMiner(1, mine.GetEmptyCell().Id);
                var miner = shop.GetAll<MinerShopItem>().Single(i => i.Id == "1.Miner.1");
                Assert.False(Player.Buy(session, miner));
                Assert.Equal(coins, wallet.GetAmountOf(CurrencyType.IdleCoins));
                Assert.True(ui.IsWindowOpened<InfoPopUp>());
                Player.CloseAll(session);

                // Gems cannot be exchanged for: the store's gems-priced pack fails with an error, nothing changes.
                var gems = wallet.GetAmountOf(CurrencyType.Gems);
                var gold = wallet.GetAmountOf(CurrencyType.Gold);
                // The store is expected to hold exactly one soft-priced item; Single throws
                // otherwise.
                var pack = session.Get<IInAppStore>().AllItems.Single(i => i.HasSoftPrice);
                // Precondition: the pack costs more gems than the wallet holds, so the purchase
                // has to fail for lack of gems.
                Assert.True(pack.SoftPrice.Currency.Amount > gems);
                session.Get<IInAppStore>().Buy(pack);
                // A condition that is never true makes RunUntil run the session for its full
                // limit, giving any delayed window time to appear before the checks.
                session.RunUntil(() => false, 5);
                Assert.True(ui.IsWindowOpened<InfoPopUp>());
                // The refusal shows as an info popup and not as the window that offers to cover a
                // shortage.
                Assert.False(ui.IsWindowOpened<NotEnoughCurrencyWindow>());
                Assert.Equal(gems, wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(gold, wallet.GetAmountOf(CurrencyType.Gold));
            }
        }

        /// <summary>
        /// Sets the coins to exactly 10 below the miner's price and tries the purchase twice: first
        /// closing the shortage window, then accepting it.
        /// </summary>
        [Fact]
        public void CoinShortageIsExchangedForGemsOnlyWhenThePlayerAccepts()
        {
            using (var session = new GameSession())
            {
                var shop = session.Get<IShop>();
                var wallet = session.Get<IWallet>();
                var ui = session.Get<UiBuilder>();
                var mine = session.Get<IMinesManager>().GetCurrentMine();
                var miner = shop.GetAll<MinerShopItem>().Single(i => i.Id == "1.Miner.1");
                var price = miner.CurrentPrice.Currency.Amount;
                // Spends the whole coin balance to zero before adding price minus 10, so the
                // shortfall is 10 coins whatever the starting balance; e.g. a price of 300 leaves
                // 290 coins.
                wallet.Spend(wallet.GetAmountOf(CurrencyType.IdleCoins).Of<IdleCoins>(), "test");
                wallet.Add(((Amount) (price - 10)).Of<IdleCoins>(), "test");
                var gems = wallet.GetAmountOf(CurrencyType.Gems);
                var emptyCells = mine.PurchasedCells.Count(c => c.IsEmpty);
                var crates = mine.PurchasedCells.Count(c => c.Crate != null);

                // Declined: the window closes, nothing is spent, the reserved cell is free again.
                var declined = shop.TryBuy(miner);
                Assert.True(session.RunUntil(() => ui.IsWindowOpened<NotEnoughCurrencyWindow>(), 10));
                // While the window is open, one empty cell is already reserved; closing the window
                // must hand it back.
                Assert.Equal(emptyCells - 1, mine.PurchasedCells.Count(c => c.IsEmpty));
                var first = ui.CurrentWindows.OfType<NotEnoughCurrencyWindow>().Single();
                Assert.True(GameHost.Click("NotEnoughCurrencyWindow.Close"));
                // Waits both for the task to finish and for the first window instance to convert
                // to false.
                Assert.True(session.RunUntil(() => declined.IsCompleted && !first, 30));
                Assert.False(declined.Result);
                Assert.Equal((double) (price - 10), (double) wallet.GetAmountOf(CurrencyType.IdleCoins));
                Assert.Equal(gems, wallet.GetAmountOf(CurrencyType.Gems));
                Assert.Equal(emptyCells, mine.PurchasedCells.Count(c => c.IsEmpty));

                // Accepted: the coins owned and the gems for the shortage (under an hour of income: an hour's worth
                // of gems) are spent, and the miner comes in a crate.
                var accepted = shop.TryBuy(miner);
                Assert.True(session.RunUntil(() => ui.IsWindowOpened<NotEnoughCurrencyWindow>(), 10));
                Assert.True(GameHost.Click("NotEnoughCurrencyWindow.TryBuy"));
                Assert.True(session.RunUntil(() => accepted.IsCompleted, 30));
                Assert.True(accepted.Result);
                // Accepting spends all the coins held, so the balance ends at exactly zero.
                Assert.Equal(0d, (double) wallet.GetAmountOf(CurrencyType.IdleCoins));
                var exchange = session.Get<ShopConfig>().Exchange;
                // Expected gem cost of a shortage worth under an hour of income: the daily income
                // price divided by 24, but never below the minimum gem price; e.g. 48 gems a day
                // gives 2, raised to 5 if the minimum is 5.
                var hourOfGems = System.Math.Max(exchange.IdleCoinsIncomeIn24HoursInGems / 24f, exchange.MinGemsPriceForIdleCoins);
                // Compared to 4 decimal places, since the hourly value comes from a float
                // division.
                Assert.Equal((double) (gems - hourOfGems), (double) wallet.GetAmountOf(CurrencyType.Gems), 4d);
                Assert.Equal(emptyCells - 1, mine.PurchasedCells.Count(c => c.IsEmpty));
                Assert.Equal(crates + 1, mine.PurchasedCells.Count(c => c.Crate != null));
            }
        }

        /// <summary>
        /// Opens the upgrade window for the item on the main UI root and checks that it shows the
        /// current price. It then clicks the window's Buy button and waits until the coin balance
        /// drops below the snapshot. It checks that exactly the price was spent, closes the window
        /// with back, and returns it. Enough coins are required: without a purchase the wait times
        /// out and the failure message names the item's id.
        /// </summary>
        private static TWindow UpgradeThroughWindow<TWindow>(GameSession session, ShopItem item) where TWindow : UpgradeWindow
        {
            var wallet = session.Get<IWallet>();
            var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
            var price = item.CurrentPrice.Currency.Amount;
            var window = session.Get<UiBuilder>().CreateWindowWithOptions<TWindow>(new UpgradeWindowOptions { ShopItem = item }, UiRootType.MAIN_UI, false);
            Assert.Equal(price, window.Price);
            // The button name is built from the window type, e.g. "UpgradeConveyorWindow.Buy".
            Assert.True(GameHost.Click(typeof(TWindow).Name + ".Buy"));
            Assert.True(session.RunUntil(() => wallet.GetAmountOf(CurrencyType.IdleCoins) < coins, 30), item.Id + " was not bought");
            Assert.Equal((double) (coins - price), (double) wallet.GetAmountOf(CurrencyType.IdleCoins), 6d);
            window.OnBackPressed();
            return window;
        }

        /// <summary>
        /// Buys through Player.Buy and asserts the coins fell by exactly the given price. The
        /// caller must read that price before the purchase, because buying raises it.
        /// </summary>
        private static void AssertBuys(GameSession session, ShopItem item, Amount price)
        {
            var wallet = session.Get<IWallet>();
            var coins = wallet.GetAmountOf(CurrencyType.IdleCoins);
            Assert.True(Player.Buy(session, item), "could not buy " + item.Id);
            Assert.Equal((double) (coins - price), (double) wallet.GetAmountOf(CurrencyType.IdleCoins), 6d);
        }
    }
}
