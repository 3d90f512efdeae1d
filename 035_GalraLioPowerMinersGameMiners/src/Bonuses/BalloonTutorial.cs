/*
 * Scripts the balloon tutorial, which is gated on the same miner level as regular balloons. The
 * host greets first, then a fixed crate offer is forced onto the screen while input and all miners
 * are blocked. The player is then pointed at the balloon until its window opens, and at the gems
 * button until the offer is accepted. Miners are unblocked in that last step, and the shop item's
 * price is free while this tutorial runs.
 */
using System.Collections.Generic;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Game.Miners.Bonuses.Views.Ui;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Tutorial.Actions;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses 
{
    public class BalloonTutorial : TutorialAfterMinerUnlock {
        [Inject]
        public MiningConfig Config { get; set; }
        
        public override string Id => "Tutorial.Balloon";
        
        protected override void PrepareSteps() {
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostBalloonGreeting")
                .WithAnalyticsEventWhenStepStarts("BalloonTut05Host");
            AddStep("Send Balloon")
                .WithAction(new SendBalloonTutorialStep())
                .WithAction(new ChangeMinersRestrictionTutorialAction(r => r.BlockAll()))
                .BlockInput();
            
            AddDelay(1.2f);
            
            // Filled at step start because the balloon anchor is looked up only after the balloon
            // has been sent; the focus and finger lambdas read it lazily.
            TutorialAnchor button = null;

            AddStep("Click On Balloon")
                .WithStepStartAction(() => {
                    button = FindAnchor("Balloon");
                })
                .WithFocus(() => button, 160)
                .WithPointingFinger(() => button, new Vector2(0, 100))
                .WaitForSignal<LanvoVel.Shared.Ui.WindowOpening, LanvoVel.Shared.Ui.Window>(window => window is BalloonBonusWindow);

            AddDelay(0.25f);

            Button gems = null;
            
            AddStep("Buy X2")
                .WithStepStartAction(() => {
                    gems = FindAnchor("BalloonGemsButton").GetComponent<Button>();
                })
                .WithAction(new ChangeMinersRestrictionTutorialAction(r => r.AllowAll()))
                .WithFocus(() => gems, 150)
                .WithPointingFinger(() => gems, new Vector2(0, 60))
                .WaitForSignal<BalloonOfferAccepted, BalloonOffer>()
                .WithAnalyticsEventWhenStepEnds("MineTut_50_Balloon");
        }

        protected override int NeededLevel => Config.Balloon.MinMinerLevelToStart;
    }

    public class SendBalloonTutorialStep : ScriptableTutorialAction {
        
        [Inject]
        public IBalloonPlanner BalloonPlanner { get; set; }
        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject]
        public IInjectionBinder Binder { get; set; }

        public override void OnStepStart() {
            base.OnStepStart();
            
            // The mine's merged maximum is clamped to the key range 3..5 and rounded down to a
            // key. A merged maximum of 4 drops level 3 miners, and 7 clamps to 5 and also drops
            // level 3; four crates are dropped in all.
            var descriptor = new DropFewCratesBonusDescriptor {
                MinerLevels = new Dictionary<int, int> {[3] = 2, [4] = 3, [5] = 3},
                Amount = 4
            };
            var prepared = descriptor.PrepareBonus(GameParameterProvider);
            var offer = new BonusBalloonOffer(prepared);
            // The offer is built with new, so the binder injects it before it is proposed.
            Binder.injector.Inject(offer, false); 
            // Shown without animation, directly through the planner rather than its timer.
            BalloonPlanner.ForceBalloonProposition(offer, animate: false);
        }
    }
}
