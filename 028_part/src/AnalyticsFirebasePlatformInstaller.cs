/*
 * Registers a Firebase analytics platform with the analytics platform registry once the addon's
 * bindings are complete, and supplies no logic initializer.
 */
using Fenradex.Analytics;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Analytics.FirebasePlatform
{
public class AnalyticsFirebasePlatformInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => null;

    public override string Name => "PowerMiners.Analytics.FirebasePlatform";

    protected override void ExecuteAfterBind()
    {
        base.ExecuteAfterBind();
        // The registry is resolved only after the base binding step, so the binder must already
        // hold an IAnalyticsPlatformRegistry instance.
        var registry = InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>();
        registry.RegisterPlatform(new FirebaseAnalyticsPlatform());
    }
}
}
