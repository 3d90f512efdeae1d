/*
 * Supplies shop locks for miner items and defines a star-count lock with a bindable view model.
 * GetLockForInternal returns NoLock for every item, so this provider never locks a miner.
 * StarsLock formats its description from the same Stars value it hands to its view model.
 */
using strange.extensions.injector.impl;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Towns.Logic;
using UnityEngine;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Towns.Shop
{
	public class MinersStarsLockProvider : ShopItemLockProvider<MinerShopItem>
	{
		[Inject] public MiningConfig Config { get; set; }
		[Inject] public ITownsManager TownsManager { get; set; }

		protected override ShopItemLock GetLockForInternal(MinerShopItem item)
		{
			return new NoLock();
		}
	}

	public class StarsLock : ShopItemLock
	{
		public int Stars { get; private set; }

		public StarsLock(int stars)
		{
			Stars = stars;
		}

		/// <summary>
		/// A new view model is built on every read, so each binding gets its own snapshot of Stars
		/// rather than a shared instance.
		/// </summary>
		public override ShopItemLockViewModel ViewModel { get { return new StarsLockViewModel(Stars); } }
		public override string Description { get { return string.Format("Build at least {0} stars to unlock miner", Stars); } }
	}

	[Binding]
	public class StarsLockViewModel : ShopItemLockViewModel
	{
		[Binding] public int Stars { get; set; }

		public StarsLockViewModel(int stars)
		{
			Stars = stars;
		}
	}
}
