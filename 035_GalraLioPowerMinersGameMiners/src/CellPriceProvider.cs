/*
 * Prices a cell shop item in IdleCoins from the current mine's tile price table; the number of
 * cells already purchased does not change the price.
 */
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners
{
	public class CellPriceProvider : ShopItemPriceProvider<CellShopItem>
	{
		[Inject] public MiningConfig Config { get; set; }

		[Inject] public IMinesManager MinesManager { get; set; }

		protected override ItemPrice CalculatePrice(CellShopItem myItem, int alreadyPurchased)
		{
			// Cell ids count from 1, so cell id 1 reads Prices[0].
			return new ItemPrice(MinesManager.GetCurrentMine().Config.Tiles.Prices[myItem.Cell.Id - 1].Of<IdleCoins>());
		}
	}
}
