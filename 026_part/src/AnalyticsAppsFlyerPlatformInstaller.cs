/*
 * Registers one AppsFlyerPlatform instance with the analytics platform registry after the base
 * binding step. It supplies no logic initializer and returns null instead.
 */
using Fenradex.Analytics;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Analytics.AppsFlyerPlatform
{
public class AnalyticsAppsFlyerPlatformInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => null;

    public override string Name => "PowerMiners.Analytics.AppsFlyerPlatform";

    protected override void ExecuteAfterBind()
    {
        base.ExecuteAfterBind();

        InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>().RegisterPlatform(new AppsFlyerPlatform());
    }
}
}
