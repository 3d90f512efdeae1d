/*
 * Sells building upgrades: buying an item calls Building.Upgrade, the price grows within the
 * building's current stage, and the lock stays open only while the town is unlocked and the
 * building isn't completed.
 */
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Utils;
using System.Linq;
using UnityWeld.Binding;
using Building = GalraLio.PowerMiners.Game.Towns.Logic.Building;

namespace GalraLio.PowerMiners.Game.Towns.Shop
{
	public class BuildingShopItem : CatalogedShopItem
	{
		public Building Building{get;private set;}
		
		public BuildingShopItem(Building building)
		{
			Building = building;
		}

		public override void GiveToPlayer(BuyShopItemInfo info)
		{
			Building.Upgrade();
		}

		/// <summary>
		/// Town index joined with building id, e.g. town 2 and "building.101" give
		/// "2.building.101".
		/// </summary>
		public override string Id{get{return string.Format("{0}.{1}",Building.Town.Index,Building.Id);}}
	}

	public class BuildingPriceProvider : ShopItemPriceProvider<BuildingShopItem>
	{
		[Inject] public TownsConfig Config { get; set; }

		protected override ItemPrice CalculatePrice(BuildingShopItem item, int alreadyPurchased)
		{
			int maxLevel = item.Building.MaxLevel;

			// Once purchases reach MaxLevel the price switches to int.MaxValue in Gold instead of
			// an IdleCoins amount.
			if (alreadyPurchased >= maxLevel)
			{
				return new ItemPrice(int.MaxValue.Of<Gold>());
			}

			BuildingConfig buildingConfig = item.Building.Config;
			double priceAnchor;
			double priceCoefficient;

			// offset counts the levels gained inside the current stage, plus one in stage 1.
			// Example: stage 2 starting at level 5 with the building at level 7 gives offset 2, so
			// the price is PriceAnchorValues[1] * PriceCoefficients[1]^2. Stage 0 uses
			// PriceAnchorValues[0] unscaled.
			int offset = item.Building.Level - item.Building.CurrentStage.Level;
			int stage = item.Building.CurrentStage.Stage;
			if (stage > 0)
			{
				if (stage == 1)
				{
					offset++;
				}

				priceCoefficient = System.Math.Pow(buildingConfig.PriceCoefficients[stage - 1], offset);
				priceAnchor = buildingConfig.PriceAnchorValues[stage - 1];
			}
			else
			{
				priceCoefficient = 1;
				priceAnchor = buildingConfig.PriceAnchorValues[0];
			}

			return new ItemPrice((priceAnchor*priceCoefficient).Of<IdleCoins>());
		}
	}

	public class BuildingLockProvider : ShopItemLockProvider<BuildingShopItem>
	{
		protected override ShopItemLock GetLockForInternal(BuildingShopItem item)
		{
			// Both conditions must hold; a locked town or a completed building yields
			// ProgressionLock.
			if (item.Building.Town.Unlocked && !item.Building.Completed)
			{
				return new NoLock();
			}

			return new ProgressionLock();
		}
	}
}
