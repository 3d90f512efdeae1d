using System;
using System.Threading.Tasks;
using Fenradex.Shop.Offers.Domain;
using Fenradex.Shop.Offers.Logic;
using Fenradex.Shop.Offers.Views;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Views.Ui;
using LanvoVel.Shared.Utils;
using UnityEngine;
using Random = UnityEngine.Random;

namespace Fenradex.Shop.Offers
{
    public sealed class OfferInstaller : AddonInstaller
	{
		/// <summary>
		/// A new initializer is created on each read of this property.
		/// </summary>
		public override ILogicComponentInitializer LogicInitializer => new OfferInitializer();
		public override string Name => "Fenradex.Shop.Offers";
		
		protected override void ExecuteAfterBind()
		{
			// Singleton bindings mean the provider, time source and both signals are shared
			// instances across every injection site.
			InjectionBinder.Bind<IShopOffersProvider>().To<ShopOffersProvider>().ToSingleton();
			InjectionBinder.Bind<IOfferTimeProvider>().To<OfferTimeProvider>().ToSingleton();
			InjectionBinder.Bind<OfferStatusChanged>().ToSingleton();
			InjectionBinder.Bind<OfferAccepted>().ToSingleton();
			RegisterObjectToConfigure<ShopOffersConfig>();
			SaveInjector.Register<ShopOffersSaveData>();
			Icons.Register<OfferIcons>();
		}
		
		private sealed class OfferInitializer : ILogicComponentInitializer
		{
			[Inject]
			public IShopOffersProvider ShopOffersProvider { private get; set; }
			
			/// <summary>
			/// The cast succeeds only while IShopOffersProvider is bound to an implementation
			/// deriving from LogicComponent.
			/// </summary>
			public void Prepare()
			{
				((LogicComponent)ShopOffersProvider).Prepare();
			}
		}

		private sealed class OfferTimeProvider : IOfferTimeProvider
		{
			/// <summary>
			/// Offer expiry and saved EndTime values are therefore in UTC.
			/// </summary>
			public DateTime CurrentTime => DateTime.UtcNow;
		}
	}
	
	/// <summary>
	/// Base for a single offer; subclasses define what buying it grants and its description, while
	/// this class tracks how many of its Count remain.
	/// </summary>
	public abstract class OfferItem
	{
		public string Id { get; }
		public DropRate DropRate { get; }
		public ItemPrice Price { get; }
		public int Count { get; }
		public int ItemLeftCount { get; set; }
		
		private readonly string iconId;
		
		public abstract string Description { get; }
		
		protected OfferItem(string id, string iconId, DropRate dropRate, ItemPrice price, int count)
		{
			Id = id;
			this.iconId = iconId;
			DropRate = dropRate;
			Price = price;
			Count = count;
			ItemLeftCount = count;
		}

		/// <summary>
		/// The icon lookup runs synchronously; the Task only wraps its result.
		/// </summary>
		public async Task<Sprite> GetIcon()
		{
			return Icons.Get<OfferIcons>().IconById(iconId);
		}

		public abstract void Give();
		
		public void UpdateWithBoughtItems(int alreadyBought)
		{
			// Clamped at zero, so Count 3 with 5 already bought leaves 0 rather than -2.
			ItemLeftCount = Mathf.Max(0, Count - alreadyBought);
		}
	}
}
