/*
 * Shop item that sells a new miner of a fixed level in one mine. When a buying attempt starts, it
 * reserves an empty cell; if the attempt fails, it releases that reservation. On success, it also
 * releases the reservation, then creates the miner and records it as the mine's last bought miner.
 * The miner is dropped in a crate, Free when bought for an ad and Regular otherwise. MinerReceived
 * is then dispatched with the "purchase" source, and the free-upgrade worker is asked whether to
 * offer an upgrade.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Mines.Shop.FreeUpgrade;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Game.Miners.Shop
{
    public class MinerShopItem : CatalogedShopItem
    {
        //–– Injections Fields
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MinerReceived MinerReceived { private get; set; }
        [Inject] public IFreeMinerUpgradeWorker FreeMinerUpgradeWorker { get; set; }
        
        //–– Fields
        private MineCell chosenCell;
        private Miner miner;

        public int MinerLevel { get; private set; }
        public int StarsNeeded { get; private set; }
        public Mine Mine { get; private set; }

        public MinerShopItem(Mine mine, MinerConfig config)
        {
            Mine = mine;
            MinerLevel = config.Level;
            // StarsNeeded is set to the same value as the miner level.
            StarsNeeded = config.Level;
        }

        public override void OnBuyingAttemptStarted()
        {
            chosenCell = Mine.GetEmptyCell();
            // GetEmptyCell may return null when the mine is full, and the null-conditional call
            // then skips the reservation.
            chosenCell?.Reserve();
        }

        public override void OnBuyingAttemptFailed()
        {
            chosenCell?.CancelReservation();
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            // The reservation only holds the cell during the attempt; DropCrate places the miner
            // without relying on chosenCell.
            chosenCell?.CancelReservation();
            miner = new Miner(MinerLevel);
            Mine.UpdateLastBoughtMiner(miner);
            Mine.DropCrate(miner, info.BoughtForAd ? CrateType.Free : CrateType.Regular, CrateOrigin.Shop, false);
            MinerReceived.Dispatch(MinerLevel, "purchase", info);
            // The worker receives this item, so its purchase counter is kept per shop item.
            FreeMinerUpgradeWorker.TryProposeUpgrade(this, miner, info);
        }

        public override OkOrError CanBePurchasedNow
        {
            get
            {
                // This checks the mine returned by MinesManager, not the Mine this item was
                // created for.
                if (!MinesManager.GetCurrentMine().HasEmptyCells())
                    return OkOrError.Error(L10n.Localize("popupErrorNoFreeSpace"));
                return OkOrError.Ok;
            }
        }

        /// <summary>
        /// Mine 2 and level 5 give the id "2.Miner.5".
        /// </summary>
        public override string Id => $"{Mine.Index}.Miner.{MinerLevel}"; 
    }
}
