/*
 * Shop item that unlocks a town. Its id is "town." followed by the town index, its price is the
 * town's unlock price, and giving it to the player unlocks the town.
 */
using strange.extensions.signal.impl;
using GalraLio.Core.Shop;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class TownShopItem : CatalogedShopItem
    {
        [Inject] public ITownsManager TownsManager { get; set; }

        public Town Town { get; private set; }

        public TownShopItem(Town town)
        {
            Town = town;
        }

        public override void GiveToPlayer(BuyShopItemInfo info) => Town.Unlock();

        public override string Id => $"town.{Town.Index}";

        public override ItemPrice CurrentPrice => Town.UnlockPrice;
    }
}
