/*
 * Options that carry the CellShopItem which the tile-purchase window prices and buys.
 */
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Shop;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class BuyTileWindowOptions :
        IWindowOptions
    {
        public CellShopItem Item { get; set; }
    }
}
