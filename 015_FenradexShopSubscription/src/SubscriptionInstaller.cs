/*
 * Wires the subscription addon into the dependency container. The manager and the time source
 * become singletons, and the activated and deactivated signals are bound as singletons, each
 * mapped to one command. The config type is registered for configuration, and the save data type
 * is registered with the save system. The nested initializer gets the manager by injection and
 * calls its Init from Prepare, so the manager is set up during the addon's logic initialization.
 */
namespace Fenradex.Shop.Subscription
{
    using Logic;
    using GalraLio.Modules;
    using GalraLio.MyGym.Logic.Core.Saves;

    /// <summary>
    ///     Sets up configuration for Subscription addon.
    /// </summary>
    public sealed class SubscriptionInstaller : AddonInstaller
    {
        /// <summary>
        /// Each read of this property creates a new initializer instance.
        /// </summary>
        public override ILogicComponentInitializer LogicInitializer => new SubscriptionInitializer();

        public override string Name => "Fenradex.Shop.Subscription";


        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();
            //shop
            InjectionBinder.Bind<ISubscriptionManager>().To<SubscriptionManager>().ToSingleton();
            InjectionBinder.Bind<ITimeProvider>().To<TimeProvider>().ToSingleton();

            //signals
            InjectionBinder.Bind<SubscriptionActivated>().ToSingleton();
            InjectionBinder.Bind<SubscriptionDeactivated>().ToSingleton();

            //logic
            CommandBinder.Bind<SubscriptionActivated>().To<Commands.CollectSubscriptionEarningsCommand>();
            CommandBinder.Bind<SubscriptionDeactivated>()
                .To<Commands.OpenReactivateWindowCommand>();

            //configs
            RegisterObjectToConfigure<Configs.SubscriptionConfig>();

            SaveInjector.Register<Domain.SubscriptionSaveData>();
        }


        private sealed class SubscriptionInitializer : ILogicComponentInitializer
        {
            [Inject] public ISubscriptionManager SubscriptionManager { private get; set; }


            public void Prepare()
            {
                SubscriptionManager.Init();
            }
        }
    }
}
