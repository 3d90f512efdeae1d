/*
 * Binds IAdProvider to the fake, window-based provider as a singleton. It adds no logic
 * initializer; Advertiser.Initialize is what starts the provider.
 */
using Fenradex.Advertising;
using GalraLio.Modules;

namespace GalraLio.Core.Advertising
{
	public class FakeAdInstaller : AddonInstaller
	{
		public override ILogicComponentInitializer LogicInitializer => null;
		public override string                     Name              => "Core.Advertising.FakeAds";

		protected override void ExecuteAfterBind() { InjectionBinder.Bind<IAdProvider>().To<FakeAdProvider>().ToSingleton(); }
	}
}
