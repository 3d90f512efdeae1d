/*
 * Installs the shop module. It binds the shop, currency exchange, in-app processing and store
 * services as singletons, registers the shop config and save data, and wires purchase analytics to
 * the InAppItemBought signal. Its logic initializer then prepares the shop and starts in-app
 * processing.
 */
using GalraLio.Core.Shop.Store;
using GalraLio.Core.Shop.Store.Views;
using GalraLio.Core.Wallet.Configs;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Modules;
using GalraLio.PowerMiners.Game.Logic;

namespace GalraLio.Core.Shop {
	public class ShopInstaller : AddonInstaller {
		/// <summary>
		/// Injecting InAppSavesWatchdog here forces that singleton to be built, which runs its
		/// PostConstruct listener registration; nothing else in this class reads it.
		/// </summary>
		class ShopInitializer : ILogicComponentInitializer {
			[Inject]
			public IShop Shop { get; set; }

			[Inject]
			public IInAppProcessing InAppProcessing { get; set; }

			[Inject]
			public InAppSavesWatchdog InAppSavesWatchdog { get; set; }

			public void Prepare() {
				((LogicComponent)Shop).Prepare();
				InAppProcessing.Init();
			}
		}

		/// <summary>
		/// A new initializer instance is returned on each read.
		/// </summary>
		public override ILogicComponentInitializer LogicInitializer => new ShopInitializer();
		public override string Name => "Core.Shop";

		protected override void ExecuteAfterBind() {
			InjectionBinder.Bind<IShop>().To<Shop>().ToSingleton();
			InjectionBinder.Bind<ICurrencyExchanger>().To<CurrencyExchanger>().ToSingleton();
			InjectionBinder.Bind<ShopItemBought>().ToSingleton();
			InjectionBinder.Bind<IInAppProcessing>().To<InAppProcessingLogic>().ToSingleton();
			InjectionBinder.Bind<InAppSavesWatchdog>().ToSingleton();
			InjectionBinder.Bind<InAppItemBuyFailed>().ToSingleton();
			InjectionBinder.Bind<InAppItemProcessing>().ToSingleton();
			InjectionBinder.Bind<RestorePurchasesProcessing>().ToSingleton();
			InjectionBinder.Bind<RestorePurchasesFinished>().ToSingleton();

            RegisterObjectToConfigure<ShopConfig>();
			SaveInjector.Register<ShopSaveData>();

			BindStore();

			// Each InAppItemBought dispatch runs a fresh analytics command with the dispatched
			// Product injected.
			CommandBinder.Bind<InAppItemBought>().To<SendInAppItemBoughtAnalyticsEventCommand>();
		}

		void BindStore() {
			InjectionBinder.Bind<IStoreItemImageLoader>()
				.To<StoreItemImageLoader>()
				.ToSingleton();

			InjectionBinder.Bind<IInAppStore>()
				.To<InAppStore>()
				.ToSingleton();

			InjectionBinder.Bind<StoreInitialized>()
				.ToSingleton();
		}
	}
}
