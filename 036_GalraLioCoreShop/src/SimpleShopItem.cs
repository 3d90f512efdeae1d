/*
 * Uncataloged item with a fixed price whose purchase simply runs a caller-supplied action;
 * FreeForAd builds one that is priced for watching an ad at a given placement.
 */
using System;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;

namespace GalraLio.Core.Shop {
	public class SimpleShopItem : UncatalogedShopItem {
		readonly Action giveToPlayerAction;
		public override string Id { get; }
		public override ItemPrice CurrentPrice { get; }

		public SimpleShopItem(string id, Action giveToPlayerAction, ItemPrice price) {
			Id = id;
			CurrentPrice = price;
			this.giveToPlayerAction = giveToPlayerAction;
		}

		SimpleShopItem(string id, Action giveToPlayerAction, string placement) {
			Id = id;
			this.giveToPlayerAction = giveToPlayerAction;
			// The price is int.MaxValue gems, with AvailableForAd set and the ad placement
			// recorded on it.
			CurrentPrice = new ItemPrice(CurrencyExt.Of<Gems>(int.MaxValue)) { AvailableForAd = true, Placement = placement };
		}

		public static SimpleShopItem FreeForAd(string id, Action giveToPlayerAction, string placement) {
			return new SimpleShopItem(id, giveToPlayerAction, placement);
		}

		public override void GiveToPlayer(BuyShopItemInfo info) {
			// The BuyShopItemInfo is ignored, and a null action given at construction throws here.
			giveToPlayerAction.Invoke();
		}
	}
}
