/*
 * Builds a tutorial tied to LeaderboardFeature. The host greets the player, the player is pointed
 * at the leaderboard button until a window-opening signal arrives, and after a half-second delay
 * the host speaks again. An analytics event fires when that last step ends, and BlocksSave is
 * true.
 */
using GalraLio.PowerMiners.Leaderboards.View;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;

namespace GalraLio.PowerMiners.Leaderboards.Tutorial
{
    public sealed class LeaderboardTutorial : FeatureTutorial<LeaderboardFeature>
    {
        public override string Id => "Tutorial.Leaderboard";
        public override bool BlocksSave => true;

        protected override void PrepareSteps()
        {
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostLeaderboardGreeting");
            
            // Shared by the start action and the focus and finger lambdas, so the anchor is looked
            // up when the step starts rather than when the steps are built.
            GalraLio.PowerMiners.Tutorial.Views.TutorialAnchor btn = null;

            AddStep("Open Leaderboard")
                .WithStepStartAction(() =>
                {
                    btn = FindAnchor("LeaderboardButton");
                })
                .WithFocus(() => btn)
                .WithPointingFinger(() => btn, new UnityEngine.Vector2(0, 60))
                .WaitForSignal<LanvoVel.Shared.Ui.WindowOpening, LanvoVel.Shared.Ui.Window>();

            AddDelay(0.5f, "Wait For Open");

            
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostLeaderboardWindow")
                .WithAnalyticsEventWhenStepEnds("MineTut_55_LeaderboardUnlock");
        }
    }
}
