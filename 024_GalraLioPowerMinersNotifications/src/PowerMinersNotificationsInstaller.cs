/*
 * Sets up the notifications addon. It binds the planner as one shared instance and registers
 * NotificationsConfigs to be filled from configuration. Its initializer calls
 * RescheduleNotifications in Prepare, so notifications are scheduled at startup. Later
 * rescheduling on resume is handled by the planner itself.
 */
using GalraLio.PowerMiners.Notifications.Logic;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Notifications
{
  public class PowerMinersNotificationsInstaller : AddonInstaller
  {
    public override ILogicComponentInitializer LogicInitializer => new Initializer();
    public override string Name => "Module.Notifications";

    protected override void ExecuteAfterBind()
    {
      // A singleton gives the initializer and the pause listener the same planner, which
      // subscribes once.
      InjectionBinder.Bind<RetentionNotificationsPlanner>().To<RetentionNotificationsPlanner>().ToSingleton();
      RegisterObjectToConfigure<Configs.NotificationsConfigs>();
    }

    // INNER TYPES

    private class Initializer : ILogicComponentInitializer
    {
      [Inject] public RetentionNotificationsPlanner NotificationsPlanner { get; set; }

      public void Prepare() => NotificationsPlanner.RescheduleNotifications();
    }
  }
}
