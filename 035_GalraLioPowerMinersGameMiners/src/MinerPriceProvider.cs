/*
 * Prices miner shop items using a table of price codes chosen by the current mine's merged
 * maximum. Code "G" gives a fixed gem price from the miner-level config. Any other code, or a
 * level past the end of the table, gives an IdleCoins price that grows with each purchase and is
 * scaled by the current miners discount. Buying a miner records when it was first bought. On a
 * later merge, miners bought at least the configured ad span ago become ad-eligible, so an "A"
 * code then marks the price as obtainable by ad. Buying for an ad removes that eligibility, and
 * Init must run first so the listeners and span exist.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Utils.Bigs;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class MinerPriceProvider : ShopItemPriceProvider<MinerShopItem>
	{

		/// <summary>
		/// First purchase time per miner item; entries leave only when a merge finds their ad span
		/// elapsed.
		/// </summary>
		private readonly IDictionary<MinerShopItem, DateTime> boughtItems =
			new Dictionary<MinerShopItem, DateTime>();

		/// <summary>
		/// Miner items whose "A" price may be unlocked by watching an ad.
		/// </summary>
		private readonly List<MinerShopItem> availableToBuyWithAds = new();
		private TimeSpan minerForAdSpan;

		[Inject]
		public MiningConfig Config { get; set; }

		[Inject]
		public IMinesManager MinesManager { get; set; }

		[Inject]
		public ShopItemBought ShopItemBought { get; set; }

		[Inject]
		public IGameParameterProvider Provider { get; set; }

		[Inject]
		public MinersMerging MinersMerging { get; set; }

		public override void Init()
		{
			ShopItemBought.AddListener(OnShopItemBought);
			MinersMerging.AddListener(OnMinersMerged);
			minerForAdSpan = TimeSpan.FromSeconds(Config.MinerPrices.AdSpanSeconds);
		}

		/// <summary>
		/// The ad eligibility check runs only on a merge, not on a timer. An item bought 10 seconds
		/// ago with a 30-second span stays pending until a merge after 30 seconds.
		/// </summary>
		private void OnMinersMerged(Miner arg1, Miner arg2)
		{
			foreach (var pair in boughtItems.ToList())
			{
				if (pair.Value + minerForAdSpan <= DateTime.UtcNow)
				{
					boughtItems.Remove(pair);
					availableToBuyWithAds.Add(pair.Key);
				}
			}
		}

		private void OnShopItemBought(ShopItemBoughtArgs args)
		{
			if (args.Item is not MinerShopItem item)
			{
				return;
			}

			// Only the first purchase time is kept, so repeat purchases do not restart the ad
			// span.
			if (!boughtItems.ContainsKey(item))
			{
				boughtItems[item] = DateTime.UtcNow;
			}

			// A miner bought for an ad loses ad eligibility until a later merge unlocks it again.
			if (args.BuyShopItemInfo.BoughtForAd)
			{
				availableToBuyWithAds.Remove(item);
			}
		}

		protected override ItemPrice CalculatePrice(MinerShopItem myItem, int alreadyPurchased)
		{
			Dictionary<int, string[]> pricesDict = Config.MinerPrices.PriceTypes;
			int minerForFreeMaximum = this.MinesManager.GetCurrentMine().MergedMaximum;
			// Codes are indexed by miner level minus one, so level 1 reads pricesEncoded[0].
			string[] pricesEncoded = pricesDict[minerForFreeMaximum];

			if (myItem.MinerLevel > pricesEncoded.Length)
			{
				// Levels beyond the table use code ".", which matches neither "G" nor "A", giving
				// a plain coin price with no ad offer.
				return PriceMoney(Provider.GetCurrent<MinersDiscount>(), ".", myItem, alreadyPurchased);
			}
			var encodedMinerPrice = pricesEncoded[myItem.MinerLevel - 1];
			if (encodedMinerPrice == "G")
			{
				return new ItemPrice(this.Config.ConfigForMinerLevel(myItem.MinerLevel, myItem.Mine.Index).Gems.Of<Gems>());
			}
			else
			{
				return PriceMoney(Provider.GetCurrent<MinersDiscount>(), encodedMinerPrice, myItem, alreadyPurchased);
			}
		}

		private ItemPrice PriceMoney(MinersDiscount discount, string code, MinerShopItem myItem, int alreadyPurchased)
		{

			var minerConfig = Config.ConfigForMinerLevel(myItem.MinerLevel, myItem.Mine.Index);
			// The coefficient is raised to the purchase count. With 1.1 and 2 already purchased,
			// the factor is 1.21.
			var priceFactor = Math.Pow((double)Config.GetPriceCoefficientFor(myItem.Mine.Index), (double)alreadyPurchased);
			
			double price;
			if(minerConfig == null)
			{
				// Without a level config the base price is 2^level * 10, so level 3 costs 80
				// before the factor and discount.
				price = Math.Pow(2, myItem.MinerLevel) * 10;
			}
            else
			{
				price = minerConfig.Price;
			}

			var itemPrice = new ItemPrice((price * priceFactor * discount.Calculate()).Of<IdleCoins>());

			// Both conditions are needed: the code must allow ads and a merge must have unlocked
			// the item.
			if (code == "A" && availableToBuyWithAds.Contains(myItem))
			{
				itemPrice.AvailableForAd = true;
				itemPrice.Placement = PlacementsUsageInfo.OpenFreeMiner;
			}

			return itemPrice;
		}
	}
}
