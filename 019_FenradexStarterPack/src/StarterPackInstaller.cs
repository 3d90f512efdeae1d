/*
 * Registers the starter pack module. It binds the provider and both signals as singletons, so
 * every injected consumer shares one instance of each. It also registers the config and save data
 * types.
 */
using Fenradex.StarterPack.Config;
using Fenradex.StarterPack.Logic;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;

namespace Fenradex.StarterPack
{
  public class StarterPackInstaller : AddonInstaller
  {
    private sealed class StarterPackInitializer : ILogicComponentInitializer
    {
      [Inject]
      public IStarterPackProvider StarterPackProvider { get; set; }

      /// <summary>
      /// The cast throws unless the bound provider is a LogicComponent.
      /// </summary>
      public void Prepare()
      {
        ((LogicComponent) StarterPackProvider).Prepare();
      }
    }

    public override ILogicComponentInitializer LogicInitializer => new StarterPackInitializer();
    public override string Name => "Fenradex.StarterPack";
    protected override void ExecuteAfterBind()
    {
      InjectionBinder.Bind<IStarterPackProvider>().To<StarterPackProvider>().ToSingleton();
      InjectionBinder.Bind<StarterPackDeactivated>().ToSingleton();
      InjectionBinder.Bind<StarterPackActivated>().ToSingleton();

      RegisterObjectToConfigure<StarterPackConfig>();

      SaveInjector.Register<StarterPackSaveData>();
    }
  }
}
