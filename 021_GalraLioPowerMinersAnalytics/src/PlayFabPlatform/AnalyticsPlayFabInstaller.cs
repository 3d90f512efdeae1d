/*
 * Installs the PlayFab analytics platform by adding one new instance to the registry bound earlier
 * in the context.
 */
using Fenradex.Analytics;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Analytics.PlayFabPlatform
{
    public sealed class AnalyticsPlayFabInstaller : AddonInstaller
    {
        /// <summary>
        /// No logic initializer is supplied; all the work happens in ExecuteAfterBind.
        /// </summary>
        public override ILogicComponentInitializer LogicInitializer => null;

        public override string Name => "PowerMiners.Analytics.PlayFabPlatform";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();
            // The registry is bound by AnalyticsInstaller, which is installed before this one.
            InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>().RegisterPlatform(new PlayFabAnalyticsPlatform());
        }
    }
}
