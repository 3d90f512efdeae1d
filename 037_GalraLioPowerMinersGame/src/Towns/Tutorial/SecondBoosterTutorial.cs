/*
 * Supportive tutorial that guides the player to open the boosters window, activate the second
 * booster and tap the mine five times. IsReady gates it on holding at least 500 gold, being in the
 * town with index 1 with at least one star, and having a working miner in the current mine.
 * PrepareSteps queues steps that each wait for a game signal before the next one starts, and the
 * tutorial blocks saving while it runs.
 */
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using GalraLio.Shared.Utils;
using UnityEngine;
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Towns.Tutorial
{
	public class SecondBoosterTutorial : SupportiveScriptableTutorial
	{
		[Inject] public IWallet Wallet { get; set; }
		[Inject] public ITownsManager TownsManager { get; set; }
		[Inject] public IMinesManager MinesManager { get; set; }

		public override bool IsReady
		{
			get
			{
				if (Wallet.GetAmountOf(CurrencyType.Gold) < 500)
				{
					return false;
				}

				Town town = TownsManager.GetCurrentTown();

				if (town.Index != 1)
				{
					return false;
				}

				if (town.Stars == 0)
				{
					return false;
				}

				// All returns true on an empty list, so a mine with no miners also fails
				// readiness.
				if (MinesManager.GetCurrentMine().Miners.All(miner => !miner.IsWorking))
				{
					return false;
				}

				return true;
			}
		}

		protected override void PrepareSteps()
		{
			AddStep("Greet by host")
				.WithHostSaying("tutorialHost2ndBooster");

			// Filled at step start rather than when steps are built, so the focus and finger
			// lambdas read the button that exists when the step runs.
			GalraLio.PowerMiners.Tutorial.Views.TutorialAnchor boostersButton = null;
			AddStep("Open Boosters")
				.WithStepStartAction(() =>
				{
					boostersButton = FindAnchor("BoostersButton");
				})
				.WithFocus(() => boostersButton, 80)
				.WithPointingFinger(() => boostersButton, new Vector2(0.0f, 60.0f))
				.WaitForSignal<WindowOpening, Window>();

			AddDelay(1, "Wait For window");

			Component useBooster = null;
			AddStep("Use Booster")
				.WithStepStartAction(() =>
				{
					useBooster = FindAnchor("SecondBooster", anchor => -anchor.transform.position.y);

				})
				.WithFocus(() => useBooster, 120)
				.WithPointingFinger(() => useBooster, new Vector2(0.0f, 60.0f))
				.WaitForSignal<BonusBecomePending, Bonus>();

			// Shared with the signal predicate; the && short-circuits, so only mine taps increment
			// it, and the step ends on the fifth one.
			int totalTaps = 0;
			AddStep("Tap On Mine")
				.WithStepStartAction(() => Object.FindObjectOfType<TownWindow>().Close())
				.WithFocus(() => FindAnchor("Mine"), 180)
				.WithAction(new ShowTappingFingerTutorialAction
				{
					PositionGetter = () => FindAnchor("Mine").transform.position,
					OffsetGetter = () => new Vector2(30, -50)
				})
				.WaitForSignal<Tapped, TapType>(type => { return type == TapType.Mine && ++totalTaps >= 5; });

			AddStep("Close Window")
				.WithAction(new RemoveFocusOnStepEndTutorialAction
				{
					Animate = true
				})
				.WithAnalyticsEventWhenStepEnds("MineTut_TileBooster2nd");
		}

		public override bool BlocksSave { get { return true; } }

		public override string Id { get { return "Tutorial.Supportive.SecondBooster"; } }
	}
}
