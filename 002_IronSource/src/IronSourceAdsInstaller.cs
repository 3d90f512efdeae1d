/*
 * Registers IronSourceAdProvider as the IAdProvider implementation once binding runs, with no
 * logic initializer.
 */
using Fenradex.Advertising;
using GalraLio.Modules;

namespace GalraLio.Advertising.IronSourcePlatform.Installers
{

public class IronSourceAdsInstaller : AddonInstaller
{
    public override ILogicComponentInitializer LogicInitializer => null;
    
    public override string Name { get; }
    
    protected override void ExecuteAfterBind()
    {
        InjectionBinder.Bind<IAdProvider>().To<IronSourceAdProvider>();
    }
}
}
