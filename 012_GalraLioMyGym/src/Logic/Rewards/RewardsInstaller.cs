/*
 * Addon installer for rewards: it binds the rewarder and the data factory, registers the
 * rewarder's save data, and supplies an initializer that starts the rewarder.
 */
using strange.extensions.injector.api;
using GalraLio.Modules;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Rewards.Data;

namespace GalraLio.MyGym.Logic.Rewards
{
    public sealed class RewardsInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer
        {
            get
            {
                return new RewardsInitializer();
            }
        }

        public override string Name
        {
            get
            {
                return "Fenradex.Achievements";
            }
        }

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            // Singleton bindings mean one rewarder and one factory, so the factory's reflection
            // scan runs once, when it is first resolved.
            InjectionBinder.Bind<IRewarder>().To<Rewarder>().ToSingleton();
            InjectionBinder.Bind<IRewardDataFactory>().To<RewardDataFactory>().ToSingleton();

            SaveInjector.Register<RewarderSaveData>();
        }

        private sealed class RewardsInitializer : ILogicComponentInitializer
        {
            [Inject]
            public IRewarder Rewarder { private get; set; }

            public void Prepare()
            {
                // The rewarder is injected before Prepare runs; its Init is called here, in the
                // logic initialisation phase.
                Rewarder.Init();
            }
        }
    }
}
