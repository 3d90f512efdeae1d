/*
 * Registers the advertising module. It binds the advertiser and both outcome signals as
 * cross-context singletons, along with the interstitial logic, its clock, the interstitial config
 * and the save data. Its initializer starts the advertiser before preparing the interstitial
 * logic.
 */
using Fenradex.Advertising;
using Fenradex.Advertising.Interstitials;
using Fenradex.Advertising.Interstitials.Configs;
using Fenradex.Advertising.Interstitials.Data;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;

// ReSharper disable InconsistentNaming

namespace GalraLio.Core.Advertising
{
	public class AdvertisingInstaller : AddonInstaller
	{
		private class AdvertisingInitializer : ILogicComponentInitializer
		{
			[Inject] public IAdvertiser       Advertiser      { get; set; } = null!;
			[Inject] public InterstitialLogic InterstitialLogic { private get; set; } = null!;
			/// <summary>
			/// Advertiser.Initialize starts the ad provider and the availability polling; the
			/// interstitial logic is prepared afterwards.
			/// </summary>
			public void Prepare()
			{
				Advertiser.Initialize();
				InterstitialLogic.Prepare();
			}
		}

		/// <summary>
		/// Each read creates a new initializer.
		/// </summary>
		public override ILogicComponentInitializer LogicInitializer => new AdvertisingInitializer();
		public override string                     Name              => "Core.Advertising";

		protected override void ExecuteAfterBind()
		{
			// Bindings
			InjectionBinder.Bind<IAdvertiser>().To<Advertiser>().ToSingleton().CrossContext();
			InjectionBinder.Bind<RewardedAdWatched>().ToSingleton().CrossContext();
			InjectionBinder.Bind<InterstitialAdWatched>().ToSingleton().CrossContext();

			InjectionBinder.Bind<InterstitialLogic             >().ToSingleton();
			InjectionBinder.Bind<Fenradex.Advertising.Interstitials.ITimeProvider>().    To<Fenradex.Advertising.Interstitials.TimeProvider>().ToSingleton();

			// Configs
			RegisterObjectToConfigure<InterstitialConfig>();

			// Save
			SaveInjector.Register<InterstitialSaveData>();
		}
	}
}
