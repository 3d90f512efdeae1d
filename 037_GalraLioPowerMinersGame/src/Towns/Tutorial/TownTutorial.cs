/*
 * Feature tutorial for towns that runs a fixed sequence: it makes sure a miner works in the mine,
 * switches to the town, upgrades building.101, returns to the mine, activates a booster from the
 * boosters window and ends after mine taps. Miner restrictions are tightened and relaxed between
 * steps, and swiping is disabled until the last step turns it back on. A global BonusDuration
 * override of 10 is registered when the boosters step starts and stopped before tapping. Captured
 * locals (button refs, the activated bonus, a tap counter) are set by earlier steps and read by
 * later lambdas.
 */
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Tutorial.Actions;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using System;
using System.Linq;
using UnityEngine;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.Shared.Utils;
using UnityEngine.UI;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Towns.Tutorial
{
	public class TownTutorial : FeatureTutorial<TownsFeature>
	{
		[Inject] public IMinesManager MinesManager { get; set; }
		[Inject] public ITownsManager TownsManager { get; set; }
		[Inject] public IGameParameterProvider GameParameterProvider { get; set; }
		[Inject] public BuildingTapped BuildingTapped { get; set; }

		public override string Id
		{
			get { return "Tutorial.TownAndBoosters"; }
		}

		public override bool BlocksSave { get { return true; } }

		protected override void PrepareSteps()
		{
			// Built once so the same instance can be registered in Open Boosters and later passed
			// to StopModifier.
			GameParameterModifier<BonusDuration> durationModifier = new GameParameterModifier<BonusDuration>
			{
				OverrideWith = 10
			};

			AddStep("Forbid Moving")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.MovingForbidden = true;
					restrictions.ReturningFromMineForbidden = true;
					restrictions.RecyclingForbidden = true;
					restrictions.MergingForbidden = true;
				}))
				.WithAnalyticsEventWhenStepEnds("TownTut_00_Start");

			// Skipped when the mining zone already has miners; otherwise the finger shows a drag
			// from the first MinerView found to MinerDropPoint and the step waits for
			// MinerStartedToWork.
			AddStep("Make sure there are miners in mine")
				.SkipIf(() => MinesManager.GetCurrentMine().MiningZone.Miners.Any())
				.WithFocus(() => this.FindAnchor("DoubleIncomePoint"), 1, true, true, false, true)
				.WithAction(new MoveFingerTutorialAction
				{
					FromGetter = () => UnityEngine.Object.FindObjectOfType<MinerView>().transform.position,
					ToGetter = () => FindAnchor("MinerDropPoint").transform.position

				})
				.WaitForSignal<MinerStartedToWork, Miner>();

			// AllowAll lifts everything the first step forbade before the player is sent to the
			// town.
			AddStep("Reset restrictions")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.AllowAll();
				}));

			AddStep("Greet with host")
				.BlockInput()
				.WithHostSaying("tutorialHostTownTutorial");

			AddStep("Switch To Town")
				.WithAction(new SetSwipeAllowedToTutorialAction(false))
				.WithFocus(() => this.FindAnchor("TownButton"))
				.WithPointingFinger(() => this.FindAnchor("TownButton"), new Vector2(0, 60))
				.WaitForSignal<CarouselSwitched, CarouselSwitchedData>()
				.WithAnalyticsEventWhenStepEnds("TownTut_05_SwitchedToTown");
			AddDelay(0.3f, "Wait For Switch");

			AddStep("Select Building")
				.WithStepStartAction(() =>
				{
					// Dispatches the building tap itself instead of waiting for the player; First
					// throws if the current town has no building.101.
					BuildingTapped.Dispatch(TownsManager.GetCurrentTown().Buildings.First(b => b.Id == "building.101"));
				})
				.WithAnalyticsEventWhenStepEnds("TownTut_10_HouseTapped");
			//wait ui silence	
			AddDelay(0.1f);
			AddDelay(0.15f);

			AddStep("Upgrade Building")
				.WithFocus(() => this.FindAnchor("BuildingBuyButton"), 1)
				.WithPointingFinger(() => this.FindAnchor("BuildingBuyButton"), new Vector2(0, 60))
				.WaitForSignal<BuildingUpgraded, Building, Animated>()
				.WithAnalyticsEventWhenStepEnds("TownTut_15_HouseUpgraded");
			AddDelay(3f);

			AddStep("HighlightTown Progress")
				.BlockInput()
				.WithHostSaying("tutorialHostTownBuildingBuilt");

			AddStep("Switch To Mine")
				.WithFocus(() => this.FindAnchor("MineButton"), 1)
				.WithPointingFinger(() => this.FindAnchor("MineButton"), new Vector2(0, 60))
				.WaitForSignal<CarouselSwitched, CarouselSwitchedData>()
				.WithAnalyticsEventWhenStepEnds("TownTut_20_SwitchedToMine");
			// Back in the mine, moving and merging are forbidden again until Open Boosters clears
			// them.
			AddDelay(0.3f, "Wait For Switch").WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
			{
				restrictions.MovingForbidden = true;
				restrictions.MergingForbidden = true;
			}))
			.WithAnalyticsEventWhenStepEnds("TownTut_Finished");

			AddStep("After return to mine")
				.BlockInput()
				.WithFocus(() => this.FindAnchor("BucksButton"), 1)
				.WithHostSaying("tutorialHostTownBeforeBoostersWindow")
				.WithAnalyticsEventWhenStepEnds("MineTut_60_Bucks");

			GalraLio.PowerMiners.Tutorial.Views.TutorialAnchor boostersButton = null;

			AddStep("Open Boosters")
				.WithAction(new ChangeMinersRestrictionTutorialAction(restrictions =>
				{
					restrictions.MovingForbidden = false;
					restrictions.MergingForbidden = false;
				}))
				.WithStepStartAction(() =>
				{
					boostersButton = this.FindAnchor("BoostersButton");
					// Registered from DateTime.MinValue to MaxValue, so it stays in force until
					// the Remove Modifier step stops it.
					GameParameterProvider.RegisterModifier(durationModifier, DateTime.MinValue, DateTime.MaxValue, GameParametersScope.Global);
				})
				.WithFocus(() => boostersButton)
				.WithPointingFinger(() => boostersButton, new Vector2(0, 60))
				.WaitForSignal<WindowOpening, Window>()
				.WithAnalyticsEventWhenStepEnds("MineTut_65_InvOpened");
			AddDelay(1, "Wait For window");

			AddStep("Talk about booster")
				.BlockInput()
				.WithHostSaying("tutorialHostTownInBoostersWindow");

			Button useBooster = null;
			// Set by the Use Booster predicate, which accepts the first BonusBecomePending, and
			// read by the Tap On Mine predicate.
			Bonus activatedBonus = null;
			AddStep("Use Booster")
				.WithStepStartAction(() =>
				{
					useBooster = FindAnchor("UseBonus", anchor => -anchor.transform.position.y).GetComponent<Button>();

				})
				.WithFocus(() => useBooster)
				.WithPointingFinger(() => useBooster, new Vector2(0.0f, 60.0f))
				.WaitForSignal<BonusBecomePending, Bonus>(bonus =>
				{
					activatedBonus = bonus;
					return true;
				})
				.WithAnalyticsEventWhenStepEnds("MineTut_70_BoosterUsed");

			AddStep("Close Window")
				.WithStepStartAction(() => UnityEngine.Object.FindObjectOfType<TownWindow>().Close());

			AddStep("Tap time!")
				.BlockInput()
				.WithHostSaying("tutorialHostTownTapTime");

			// Runs after the booster was activated under the override and before the tap step
			// starts checking that bonus.
			AddStep("Remove Modifier")
				.WithStepStartAction(() => GameParameterProvider.StopModifier(durationModifier));

			int totalTaps = 0;
			AddStep("Tap On Mine")
				.WithFocus(() => FindAnchor("Mine"), 180)
				.WithAction(new ShowTappingFingerTutorialAction
				{
					PositionGetter = () => FindAnchor("Mine").transform.position,
					OffsetGetter = () => new Vector2(30, -50)
				})
				.WaitForSignal<Tapped, TapType>(t =>
				{
					if (t != TapType.Mine)
					{
						return false;
					}

					totalTaps++;
					// Completes only when at least five mine taps have been counted and the
					// tracked bonus is no longer active; taps of other types return early without
					// counting.
					return activatedBonus.IsActive() == false && totalTaps >= 5;
				});

			// Turns swiping back on after Switch To Town disabled it, and clears the focus with
			// animation.
			AddStep("Complete Tutorial")
				.WithAction(new RemoveFocusOnStepEndTutorialAction
				{
					Animate = true
				})
				.WithAction(new SetSwipeAllowedToTutorialAction(true))
				.WithAnalyticsEventWhenStepEnds("MineTut_Finished");
		}
	}
}
