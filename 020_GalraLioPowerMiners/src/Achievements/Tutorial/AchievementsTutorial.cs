/*
 * Supportive tutorial that walks the player through claiming an achievement. The steps are a host
 * greeting, opening the side menu, opening the achievements window, then pressing a claim button.
 * It becomes ready once more than two achievements are ready to claim. Each interactive step waits
 * for a window-opening or claim signal before moving on.
 */
using System.Linq;
using Fenradex.Achievements;
using GalraLio.PowerMiners.Tutorial.Logic;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.PowerMiners.Game.Achievements.Views;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Achievements.Tutorial
{
    // Пояняем игроку, как работать с достижениями
    public class AchievementsTutorial : SupportiveScriptableTutorial
    {
        [Inject]
        public IAchievements Achievements { get; set; }

        /// <summary>
        /// The check is strictly more than two: with two claimable items it stays unready, and with
        /// three it is ready.
        /// </summary>
        public override bool IsReady => Achievements.Items.Count(item => item.ReadyToClaim) > 2;

        protected override void PrepareSteps()
        {
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostAchievements");

            // Shared by the menu and claim steps. Each step's start action reassigns it before the
            // focus and finger lambdas read it.
            TutorialAnchor anchor = null;
            AddStep("Open Menu")
                .WithStepStartAction(() => anchor = FindAnchor("SideMenuButton"))
                .WithFocus(() => anchor, 90)
                .WithPointingFinger(() => anchor, new UnityEngine.Vector2(0f, 0f), 145)
                .WaitForSignal<WindowOpening, Window>();
            
            AddDelay(0.25f);

            
            AchievementButton achievementButton = null;
            AddStep("Open Achievements")
                .WithStepStartAction(() => achievementButton = UnityEngine.Object.FindObjectOfType<AchievementButton>())
                .WithFocus(() => achievementButton, 350)
                .WithPointingFinger(() => achievementButton, new UnityEngine.Vector2(0, 20))
                .WaitForSignal<WindowOpening, Window>();

            AddDelay(0.8f);

            AddStep("Claim")
                .WithStepStartAction(() => anchor = FindAnchor("ClaimButton", candidate => -candidate.transform.position.y))
                .WithFocus(() => anchor, 180)
                .WithPointingFinger(() => anchor, new UnityEngine.Vector2(0f, 30f))
                .WaitForSignal<AchievementClaiming, AchievementEventData>()
                .WithAnalyticsEventWhenStepEnds("MineTut_AchievementUsed");
        }

        public override bool BlocksSave => true;
        public override string Id => "Tutorials.Supportive.Achievements";
    }
}
