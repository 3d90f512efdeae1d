/*
 * Shop item that unblocks a specific mine cell when given. Its id uses only the mine index, so any
 * two cell items of one mine share an id.
 */
using GalraLio.Core.Shop;

namespace GalraLio.PowerMiners.Game.Miners.Shop
{
    /// <summary>
    /// CatalogedShopItem base.
    /// </summary>
    public class CellShopItem : CatalogedShopItem
    {
        public MineCell Cell { get; private set; }

        public override string Id => $"{Cell.Mine.Index}.Cell";

        public CellShopItem(MineCell cell)
        {
            Cell = cell;
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            Cell.Unblock();
        }
    }
}
