/*
 * Registers the daily login addon with the injection container. It binds the logic and a UTC clock
 * as singletons, binds both signals as shared instances, and registers the remote config object
 * and the save component. Its logic initializer calls Init on the injected daily login service
 * during the addon's logic preparation step.
 */
using System;
using Fenradex.DailyLogin.Configs;
using Fenradex.DailyLogin.Logic;
using strange.extensions;
using GalraLio.Modules;

namespace Fenradex.DailyLogin
{
    public sealed class DailyLoginInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new DailyLoginLogicInitializer();
        public override string Name => "Fenradex.DailyLogin";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            InjectionBinder.Bind<IDailyLogin>().To<DailyLoginLogic>().ToSingleton();
            InjectionBinder.Bind<ITimeProvider>().To<TimeProvider>().ToSingleton();
            // Binding each signal as a singleton gives the logic and every listener the same
            // instance, so dispatches reach subscribers.
            InjectionBinder.Bind<DailyLoginClaimed>().ToSingleton();
            InjectionBinder.Bind<DailyLoginAvailable>().ToSingleton();


            RegisterObjectToConfigure<DailyLoginConfig>();

            GalraLio.MyGym.Logic.Core.Saves.SaveInjector.Register<Domain.DailyLoginSaveData>();
        }

        private sealed class DailyLoginLogicInitializer : ILogicComponentInitializer
        {
            [Inject] public IDailyLogin DailyLogin { private get; set; }

            public void Prepare()
            {
                DailyLogin.Init();
            }
        }

        private class TimeProvider : ITimeProvider
        {
            /// <summary>
            /// UTC keeps the one-day wait between claims from shifting with the device's time zone
            /// or daylight saving changes.
            /// </summary>
            public DateTime CurrentTime => DateTime.UtcNow;
        }
    }
}
