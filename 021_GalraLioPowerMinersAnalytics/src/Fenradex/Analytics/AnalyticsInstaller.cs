using GalraLio.Modules;

namespace Fenradex.Analytics
{
    /// <summary>
    /// Binds the analytics service, as IAnalytics and as the platform registry, to one
    /// cross-context singleton. The platform installers installed after it register their
    /// platforms in it.
    /// </summary>
    public sealed class AnalyticsInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => null;

        public override string Name => "Fenradex.Analytics";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            var analytics = new AnalyticsService();
            InjectionBinder.Bind<IAnalytics>().ToValue(analytics).CrossContext();
            InjectionBinder.Bind<IAnalyticsPlatformRegistry>().ToValue(analytics).CrossContext();
        }
    }
}
