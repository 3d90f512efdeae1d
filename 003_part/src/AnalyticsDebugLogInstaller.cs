/*
 * Once bindings are in place, registers an analytics platform that prints events to the Unity
 * console, by looking up the shared platform registry.
 */
using Fenradex.Analytics;
using GalraLio.Modules;

public class AnalyticsDebugLogInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => null;
    public override string Name => "Fenradex.Analytics.DebugLogPlatform";
    
    protected override void ExecuteAfterBind()
    {
        InjectionBinder.GetInstance<IAnalyticsPlatformRegistry>().RegisterPlatform(new DebugLogAnalyticsPlatform());
    }
}
