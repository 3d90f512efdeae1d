/*
 * Tutorial tied to the map feature that blocks swiping and highlights the map button until the
 * carousel switches. After a 0.3 second wait, the host greets, swiping is allowed again and an
 * analytics event is logged when the greeting ends.
 */
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Tutorial
{
    public class MapTutorial : FeatureTutorial<MapFeature>
    {
        public override bool BlocksSave => true;

        public override string Id => "Tutorial.Map";
        protected override void PrepareSteps()
        {
            AddStep("Start Tutorial");
            
            
            // Swiping stays blocked from here until the greeting step, so the way forward is
            // tapping the highlighted map button.
            AddStep("Switch To Map")
                .WithAction(new SetSwipeAllowedToTutorialAction(false))
                .WithFocus(() => FindAnchor("MapButton"), 80, showCircularRadius: false)
                .WithPointingFinger(()=>FindAnchor("MapButton"), new Vector2(0, 60))
                .WaitForSignal<CarouselSwitched, CarouselSwitchedData>();
            
            AddDelay(0.3f);
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostMapGreeting")
                .WithAction(new SetSwipeAllowedToTutorialAction(true))
                .WithAnalyticsEventWhenStepEnds("MapTut_Unlocked");
        }
    }
}
