/*
 * Wires the achievements module into the app: binds the IAchievements implementation and its four
 * signals as singletons, registers the config and save types, and supplies an initializer whose
 * Prepare calls Init.
 */
namespace Fenradex.Achievements
{
	using Fenradex.Achievements.Config;
	using Domain;
	using GalraLio.Modules;
	using GalraLio.MyGym.Logic.Core.Saves;

	public sealed class AchievementsInstaller : AddonInstaller
	{
		public override ILogicComponentInitializer LogicInitializer
		{
			get { return new AchievementsInitializer(); }
		}

		public override string Name => "Fenradex.Achievements";

		protected override void ExecuteAfterBind()
		{
			base.ExecuteAfterBind();

			// Singleton bindings give every injection point the same signal instances that
			// Achievements dispatches on and listens to.
			InjectionBinder.Bind<IAchievements>().To<Achievements>().ToSingleton();
			InjectionBinder.Bind<AchievementClaiming>().ToSingleton();
			InjectionBinder.Bind<AchievementClaimed>().ToSingleton();
			InjectionBinder.Bind<AchievementProgressUpdated>().ToSingleton();
			InjectionBinder.Bind<AchievementCompleted>().ToSingleton();

			RegisterObjectToConfigure<AchievementsConfig>();
			SaveInjector.Register<AchievementsSaveData>();
		}

		private sealed class AchievementsInitializer : ILogicComponentInitializer
		{
			[Inject]
			public IAchievements Achievements { private get; set; }

			public void Prepare()
			{
				Achievements.Init();
			}
		}
	}
}
