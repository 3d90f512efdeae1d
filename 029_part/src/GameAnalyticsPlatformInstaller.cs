/*
 * Adds a GameAnalyticsPlatform to the analytics platform registry under the addon name "GA".
 */
using Fenradex.Analytics;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Analytics.GameAnalytics
{
public class GameAnalyticsPlatformInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => null;
    public override string Name => "GA";

    protected override void ExecuteAfterBind()
    {
        base.ExecuteAfterBind ();
        // The registry is resolved only after the base binding step has run.
        IAnalyticsPlatformRegistry platformRegistry = InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>();
        platformRegistry.RegisterPlatform(new GameAnalyticsPlatform());
    }
}
}
