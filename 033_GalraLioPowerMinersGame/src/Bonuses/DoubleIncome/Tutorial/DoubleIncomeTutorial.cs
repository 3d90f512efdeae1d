/*
 * A scripted tutorial for the double income feature, whose steps run in the order they are added
 * here. It first locks moving, returning and merging of miners. If the current mine has no miners,
 * it guides a drag until one starts working, then lifts the locks. After a host greeting, it
 * points the player at the X2 button, the gems purchase button and the close button, waiting for
 * the window and status signals at each stage.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Tutorial.Actions;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using GalraLio.PowerMiners.Tutorial.Views;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Tutorial
{
    public class DoubleIncomeTutorial : FeatureTutorial<DoubleIncomeFeature>
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        public override string Id
        {
            get
            {
                return "Tutorial.X2";
            }
        }

        protected override void PrepareSteps()
        {
            // These locks stop the player from pulling miners out of the mine or merging them
            // until a miner is confirmed working there.
            AddStep("Forbid Moving")
                .WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
                {
                    restrictions.MovingForbidden = true;
                    restrictions.ReturningFromMineForbidden = true;
                    restrictions.MergingForbidden = true;
                }));

            // Skipped when any miner is already in the current mine's mining zone. Otherwise the
            // finger moves from the first MinerView found in the scene to the drop point, and the
            // step ends on the MinerStartedToWork signal.
            AddStep("Make sure there are miners in mine")
                .SkipIf(() => MinesManager.GetCurrentMine().MiningZone.Miners.Any())
                .WithFocus(() => FindAnchor("DoubleIncomePoint"), 1, true, true, false, true)
                .WithAction(new MoveFingerTutorialAction
                {
                    FromGetter = () => UnityEngine.Object.FindObjectOfType<Miners.Views.MinerView>().transform.position,
                    ToGetter = () => FindAnchor("MinerDropPoint").transform.position
                })
                .WaitForSignal<MinerStartedToWork, Miner>();

            // AllowAll resets the restrictions object, so the later steps run without the locks
            // set at the start.
            AddStep("Reset restrictions")
                .WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
                {
                    restrictions.AllowAll();
                }));

            AddStep("Greet by host")
                .WithHostSaying("tutorialHostX2Greeting");

            // The Open and Close steps share this variable. Each step reassigns it in its start
            // action, and the focus and finger lambdas read it lazily, so they target the anchor
            // found when that step began.
            TutorialAnchor btn = null;
            AddStep("Open X2")
                .WithStepStartAction(() =>
                {
                    btn = FindAnchor("X2Button");
                })
                .WithFocus(() => btn, 1, true, true, true, false)
                .WithPointingFinger(() => btn, new Vector2(0, 30))
                .WaitForSignal<WindowOpening, Window>();

            // Gives the window half a second after its opening signal before the next step looks
            // up the gems button inside it.
            AddDelay(0.5f, "Wait For Open");

            UnityEngine.UI.Button gems = null;
            // Ends when DoubleIncomeStatusChanged fires for a mine. Only then is the analytics
            // event sent.
            AddStep("Buy X2")
                .WithStepStartAction(() =>
                {
                    gems = FindAnchor("X2GemsButton").GetComponent<UnityEngine.UI.Button>();
                })
                .WithFocus(() => gems, 150, true, true, false, false)
                .WithPointingFinger(() => gems, new Vector2(0, 60))
                .WaitForSignal<Logic.DoubleIncomeStatusChanged, Miners.Mine, bool>()
                .WithAnalyticsEventWhenStepEnds("MineTut_45_DoubleIncome");

            AddStep("Close X2")
                .WithStepStartAction(() =>
                {
                    btn = FindAnchor("X2CloseButton");
                })
                .WithFocus(() => btn, 230, true, true, true, false)
                .WithPointingFinger(() => btn, new Vector2(0, 60))
                .WaitForSignal<WindowClosing, Window>();
        }

        /// <summary>
        /// Returns true whatever step the tutorial is on.
        /// </summary>
        public override bool BlocksSave { get { return true; } }
    }
}
