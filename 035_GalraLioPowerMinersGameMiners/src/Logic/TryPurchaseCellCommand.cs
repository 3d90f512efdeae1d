/*
 * StrangeIoC command that finds the shop item for the injected mine cell and opens the buy-tile
 * window with it. No purchase is made here.
 */
using System.Linq;
using strange.extensions.command.impl;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    public class TryPurchaseCellCommand : Command
    {
        [Inject]
        public MineCell MineCell { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        [Inject]
        public IShop Shop { get; set; }

        public override void Execute()
        {
            // Matches with the == operator, and First throws when no CellShopItem refers to this
            // cell.
            var cellShopItem = Shop.GetAll<CellShopItem>().First(shopItem => shopItem.Cell == MineCell);
            UiBuilder.CreateWindowWithOptions<TryBuyTileWindow>(new BuyTileWindowOptions{Item = cellShopItem});
        }
    }
}
