/*
 * Installs the achievements add-on. After binding, it registers the save-game type names for the
 * achievement task data classes so saved tasks map back to those types. It also binds the
 * achievement-completed signal to a command that shows a notification. Its logic initializer
 * registers the achievements tutorial with the tutor during Prepare.
 */
using Fenradex.Achievements;
using Fenradex.ProgressTasks.Domain;
using GalraLio.PowerMiners.Achievements.Bonuses;
using GalraLio.PowerMiners.Achievements.General;
using GalraLio.PowerMiners.Game.Achievements.Miners;
using GalraLio.PowerMiners.Achievements.Socials;
using GalraLio.PowerMiners.Achievements.Tutorial;
using GalraLio.PowerMiners.Achievements.Towns;
using GalraLio.PowerMiners.Game.Achievements.Views.Commands;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.Shared.Data.Serialization;
using GalraLio.Modules;

namespace GalraLio.PowerMiners.Achievements
{
    public sealed class PowerMinersAchievementsInstaller : AddonInstaller
    {
        public override ILogicComponentInitializer LogicInitializer => new PowerMinersAchievementsInitializer();

        public override string Name => "PowerMiners.Achievements";

        protected override void ExecuteAfterBind()
        {
            base.ExecuteAfterBind();

            // Each entry ties the type name used in saves to one task data class. There are eight
            // entries, one per data class.
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementMinerReceived", typeof(AchievementMinerReceivedTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementTownUnlock", typeof(AchievementTownUnlockTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementFirstTownUnlock", typeof(AchievementFirstTownUnlockTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementBuildingUpgrade", typeof(AchievementBuildingUpgradeTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementActivateBonus", typeof(AchievementActivateBonusTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementTapOn", typeof(AchievementTapOnTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementDoubleIncome", typeof(AchievementDoubleIncomeTaskData)));
            SerializationMappings.saveGameTypeMapping.Add(new SerializationTypeMapping("", "AchievementConnectToSocialNetwork", typeof(AchievementConnectToSocialNetworkTaskData)));

            // Each AchievementCompleted dispatch then runs ShowAchievementNotificationCommand.
            CommandBinder.Bind<AchievementCompleted>().To<ShowAchievementNotificationCommand>();
        }


        /// <summary>
        /// A new instance is built every time LogicInitializer is read, because the property
        /// constructs it on each access.
        /// </summary>
        private sealed class PowerMinersAchievementsInitializer : ILogicComponentInitializer
        {
            [Inject]
            public ITutor Tutor { get; set; }
            public void Prepare()
            {
                // Only hands the tutorial to the tutor. When it actually runs depends on its
                // IsReady check.
                Tutor.RegisterTutorial(new AchievementsTutorial());
            }
        }
    }
}
