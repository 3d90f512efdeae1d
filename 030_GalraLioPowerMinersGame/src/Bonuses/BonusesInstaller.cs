/*
 * Binds the parameter provider and the bonus activator to their implementations, and binds every
 * bonus and parameter signal type to itself, each as one singleton for the context.
 */
using GalraLio.Modules;
using GalraLio.PowerMiners.Game.Bonuses.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.Shared.Views.Ui;

namespace GalraLio.PowerMiners.Game.Bonuses
{
    /// <summary>
    /// Game parameters and their modifiers, bonus activation and the bonus signals.
    /// </summary>
    public class BonusesInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => null;

        public override string Name => "Core.Bonuses";

        protected override void ExecuteAfterBind()
        {
            // Singletons let every injectee share one timeline of modifiers and one list of active
            // bonuses.
            InjectionBinder.Bind<IGameParameterProvider>().To<GameParameterProvider>().ToSingleton();
            InjectionBinder.Bind<IBonusActivator>().To<BonusActivator>().ToSingleton();

            // Signals are singletons so the code that dispatches them and the code that listens
            // gets the same instance.
            InjectionBinder.Bind<GameParametersChanged>().ToSingleton();
            InjectionBinder.Bind<ParametersScopeChanged>().ToSingleton();
            InjectionBinder.Bind<PricesModified>().ToSingleton();

            InjectionBinder.Bind<BonusActivated>().ToSingleton();
            InjectionBinder.Bind<BonusDeactivated>().ToSingleton();
            InjectionBinder.Bind<BonusInventoryUpdated>().ToSingleton();
            InjectionBinder.Bind<BonusAccepted>().ToSingleton();
            InjectionBinder.Bind<BonusRefused>().ToSingleton();
            InjectionBinder.Bind<BonusProposed>().ToSingleton();

            // Also adds BonusIcons to the Icons registry.
            Icons.Register<BonusIcons>();
        }
    }
}
