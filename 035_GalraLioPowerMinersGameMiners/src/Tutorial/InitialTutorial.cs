/*
 * Scripts the first-run mine tutorial as an ordered list of steps that PrepareSteps builds once
 * and the SimpleScriptableTutorial base then plays. The player buys two level-1 miners, waits for
 * their crates to spawn miners, and merges them. The merged miner is sent to the mine, a gift
 * crate is opened, the miner is returned, a second merge is made, and the result is sent back to
 * work. Most steps tighten or loosen the shared miner restrictions and then wait on a game signal.
 * The CrateView held in view is shared by the two spawn steps: each reassigns it at start and its
 * signal filter compares against it.
 */
using System;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Tutorial.Actions;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using LanvoVel.Shared.Ui;
using Object = UnityEngine.Object;
using GalraLio.PowerMiners.Game.Miners.Views;
using Vector2 = UnityEngine.Vector2;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial
{

	public class InitialTutorial : SimpleScriptableTutorial
	{
		public override string Id => "Tutorial.Initial";
		public override bool IsReady => true;
		public override bool BlocksSave => true;

		protected override void PrepareSteps()
		{
			Object.FindObjectsOfType<MineCellView>().First(cell => cell.Id == 17);

			//INITIAL ZONE
			var centerAnchor = FindAnchor("ScreenCenter");
			// centerAnchor is looked up once, while the steps are built; the focus actions below
			// read its RectTransform only when their step runs.
			AddStep("Greet by host")
				.WithHostSaying("tutorialHostGreeting")
				.WithAnalyticsEventWhenStepStarts("MineTut_00_Start");
			
			// Moving and sending to the mine are both forbidden, so the shop is the only way
			// forward. The crate is forced onto the empty cell with the lowest Id; with cells 3, 5
			// and 8 where 3 is occupied, it picks 5. First throws if no cell is empty. The step
			// ends on CrateDropped.
			AddStep("Buy 1 lvl Miner")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.MovingForbidden = true;
					restrictions.SendingToMineForbidden = true;
				}))
				.WithAction(new ForceCellForCrateTutorialAction(list =>
				{
					var ordered = list.OrderBy(cell => cell.Id);
					return ordered.First(cell => cell.IsEmpty);
				}))
				
				.WithFocus(() => FindAnchor("MinerShopItem", anchor => anchor.transform.position.x), 90, true, true, true, false)
				.WithPointingFinger(() => FindAnchor("MinerShopItem", anchor => anchor.transform.position.x), new Vector2(0, 60))
				.WaitForSignal<CrateDropped, CrateDroppedArgs>()
				.WithAnalyticsEventWhenStepEnds("MineTut_05_Buy1st");
			
			AddDelay(1);
			
			// Repeats the first purchase with the fifth WithFocus flag turned off. The focus and
			// finger getters query the MinerShopItem anchor again each time they are called.
			AddStep("Buy another 1 lvl Miner")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.MovingForbidden = true;
					restrictions.SendingToMineForbidden = true;
				}))
				.WithAction(new ForceCellForCrateTutorialAction(list =>
				{
					var ordered = list.OrderBy(cell => cell.Id);
					return ordered.First(cell => cell.IsEmpty);
				}))
				
				.WithFocus(() => FindAnchor("MinerShopItem", anchor => anchor.transform.position.x), 90, true, true, false, false)
				.WithPointingFinger(() => FindAnchor("MinerShopItem", anchor => anchor.transform.position.x), new Vector2(0, 60))
				.WaitForSignal<CrateDropped, CrateDroppedArgs>()
				.WithAnalyticsEventWhenStepEnds("MineTut_10_Buy2nd");


			//SECOND ZONE
			CrateView view = null;
			// view is assigned at step start, so the finger and the MinerSpawned filter target the
			// same crate, and only a spawn from that crate ends the step. FindObjectOfType returns
			// whichever CrateView Unity finds first when several exist.
			AddStep("Wait For Spawn")
				.WithStepStartAction(() => view = Object.FindObjectOfType<CrateView>())
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = false
				})
				.WithPointingFinger(() => view, new Vector2(0, 30).normalized)
				.WaitForSignal<MinerSpawned, MinerSpawnedArgs>(args => args.Crate == view.Crate);
			
			AddDelay(0.1f);
			
			// Skipped when no CrateView is left in the scene at this point. Otherwise view is
			// reassigned to the remaining crate, so the filter no longer matches against the crate
			// that has already opened.
			AddStep("Wait For Another Spawn")
				.SkipIf(() => Object.FindObjectOfType<CrateView>() == null)
				.WithStepStartAction(() => view = Object.FindObjectOfType<CrateView>())
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = false
				})
				.WithPointingFinger(() => view, new Vector2(0, 30))
				.WaitForSignal<MinerSpawned, MinerSpawnedArgs>(args => args.Crate == view.Crate);
			
			// A separate step whose only action clears the center focus used by the two spawn
			// steps.
			AddStep("Remove Fade").WithAction(new RemoveFocusOnStepEndTutorialAction());
			
			
			//THREE ZONE
			AddStep("Merge Them!")
				.BlockInput()
				.WithHostSaying("tutorialHostMergeThem");
			
			// The finger moves from the first MinerView found to the second, both read at use
			// time, so at least two miners must exist or First throws. The focus removal is
			// attached here so the fade ends with the MinersMerging signal.
			AddStep("Merge two")
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = true
				})
				.WithAction(new MoveFingerTutorialAction
				{
					FromGetter = () => Object.FindObjectsOfType<MinerView>().First().transform.position,
					ToGetter = () => Object.FindObjectsOfType<MinerView>().Skip(1).First().transform.position,
				})
				.WithAction(new RemoveFocusOnStepEndTutorialAction())
				.WaitForSignal<MinersMerging, Miner, Miner>()
				.WithAnalyticsEventWhenStepEnds("MineTut_15_Merge1st");
			
			// The type check lets only the merge result window's closing end this step.
			AddStep("Wait for a MinerMergedWindow")
				.WaitForSignal<WindowClosing, Window>(window => window is Views.Ui.Windows.MinerMergedWindow);

			//FOUR ZONE
			AddStep("Send to mine")
				.BlockInput()
				.WithHostSaying("tutorialHostSendToMine");
			
			// Sending to the mine is allowed again while moving stays forbidden. The finger runs
			// from a MinerView to the MinerDropPoint anchor, and the step ends once a miner starts
			// working.
			AddStep("Send To Mine")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions => restrictions.SendingToMineForbidden = false))
				.WithFocus(() => FindAnchor("DropMinerZone"), 250, true, true, false, true)
				.WithAction(new MoveFingerTutorialAction
				{
					FromGetter = () => Object.FindObjectOfType<MinerView>().transform.position,
					ToGetter = () => FindAnchor("MinerDropPoint").transform.position,
				})
				.WaitForSignal<MinerStartedToWork, Miner>()
				.WithAnalyticsEventWhenStepEnds("MineTut_20_MoveToMine");
			
			AddDelay(0.2f);
			
			
			//FIVE ZONE
			AddStep("Wait Till Miner is working")
				.WithHostSaying("tutorialHostSendGift");
			
			// Returning from the mine is locked while a Present crate holding a level 2 miner is
			// dropped. No signal is attached here; the delay and the input-blocked wait follow
			// before the crate is pointed at.
			AddStep("Send Gift")
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = true
				})
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.ReturningFromMineForbidden = true;
			
				}))
				.WithAction(new DropCrateTutorialAction
				{
					CrateType = CrateType.Present,
					MinerLevel = 2,
				});
			
			AddDelay(0.3f);

			AddStep("Wait a bit").BlockInput().WaitSeconds(0.1f);
			
			// Skipped if no CrateView exists. Otherwise the finger points at whichever crate is
			// found, and any MinerSpawned signal ends the step, with no crate filter.
			AddStep("Open Gift")
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400),
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = false
				})
				.SkipIf(() => Object.FindObjectOfType<CrateView>() == null)
				.WithPointingFinger(() => Object.FindObjectOfType<CrateView>(), Vector2.zero)
				.WaitForSignal<MinerSpawned, MinerSpawnedArgs>()
				.WithAction(new RemoveFocusOnStepEndTutorialAction())
				.WithAnalyticsEventWhenStepEnds("MineTut_25_FreeChest");
			
			AddStep("Wait a bit").BlockInput().WaitSeconds(0.1f);
			
			
			//SIX ZONE
			AddStep("Host hint about return")
				.WithHostSaying("tutorialHostReturnMiner");
			
			// Sending is forbidden again and returning is allowed, so the working miner can only
			// be pulled back via its MinerViewPlaceholder. MinerStoppedWorking ends the step.
			AddStep("Return Miner")
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = false
				})
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.SendingToMineForbidden = true;
					restrictions.ReturningFromMineForbidden = false;
				}))
				.WithPointingFinger(() => Object.FindObjectOfType<MinerViewPlaceholder>(), Vector2.zero)
				.WaitForSignal<MinerStoppedWorking, Miner>()
				.WithAnalyticsEventWhenStepEnds("MineTut_30_MoveBack");
			
			
			// After this input-blocked pause, the last merge resets the cell chooser that was
			// forced during the purchases. Otherwise it repeats the first merge's finger path
			// between the first two MinerViews found.
			AddStep("Wait a bit").BlockInput().WaitSeconds(0.2f);
			
			//SEVEN ZONE
			AddStep("Last Merge")
				.WithAction(new ShowFocusTutorialAction
				{
					RectGetter = () => centerAnchor.GetComponent<UnityEngine.RectTransform>(), 
					SizeGetter = () => new Vector2(400, 400), 
					ExtraRadius = 200,
					ShowCircularFocus = true,
					AnimateFocus = false
				})
				.WithAction(new ResetCellChooserTutorialAction()) 
				.WithAction(new MoveFingerTutorialAction
				{
					FromGetter = () => Object.FindObjectsOfType<MinerView>().First().transform.position,
					ToGetter = () => Object.FindObjectsOfType<MinerView>().Skip(1).First().transform.position,
				})
				.WithAction(new RemoveFocusOnStepEndTutorialAction())
				.WaitForSignal<MinersMerging, Miner, Miner>()
				.WithAnalyticsEventWhenStepEnds("MineTut_35_Merge2nd");
			
			// Waits for the second merge window to close and allows sending to the mine again.
			AddStep("Wait for a MinerMergedWindow again")
				.WaitForSignal<WindowClosing, Window>(window => window is Views.Ui.Windows.MinerMergedWindow)
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions => restrictions.SendingToMineForbidden = false));
			
			// Same as the first send, but with a focus size of 160 instead of 250.
			AddStep("Send To Mine Again")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions => restrictions.SendingToMineForbidden = false))
				.WithFocus(() => FindAnchor("DropMinerZone"), 160, true, true, false, true)
				.WithAction(new MoveFingerTutorialAction
				{
					FromGetter = () => Object.FindObjectOfType<MinerView>().transform.position,
					ToGetter = () => FindAnchor("MinerDropPoint").transform.position,
				})
				.WaitForSignal<MinerStartedToWork, Miner>()
				.WithAnalyticsEventWhenStepEnds("MineTut_40_MoveToMine2nd");
			
			// Only moving is restored here; sending and returning keep the allowed state set by
			// the earlier steps.
			AddStep("Complete tutorial")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions => restrictions.MovingForbidden = false));
		}
		


	}
}
