/*
 * Binds INotificationsService to one shared UnityNotificationsService when binding runs, under the
 * addon name Core.Notifications.Unity; its initializer's Prepare does nothing.
 */
using GalraLio.Modules;

namespace Fenradex.Notifications.Unity
{
    public class UnityNotificationsInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new Initializer();
        public override string Name => "Core.Notifications.Unity";

        protected override void ExecuteAfterBind()
        {
            // With a singleton binding, every consumer shares one instance, so Init runs once and
            // all of them reach the same platformService.
            InjectionBinder.Bind<INotificationsService>().To<UnityNotificationsService>().ToSingleton();
        }

        private class Initializer : ILogicComponentInitializer
        {
            public void Prepare()
            {
            }
        }
    }
}
