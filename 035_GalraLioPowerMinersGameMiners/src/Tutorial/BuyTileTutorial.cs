/*
 * Supportive tutorial that guides buying the next tile in mine 1. It is ready only while mine 1 is
 * the current mine, no more than the default number of tiles has been bought, and the next cell's
 * shop item is affordable. The steps are a host greeting, then a focus and pointing finger on the
 * next cell until a window opens, a 0.2 second delay, then the buy button until a window closes,
 * which logs an analytics event. Saving is blocked while it runs.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Core;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.PowerMiners.Game.Miners.Views;
using UnityEngine;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial
{
	public class BuyTileTutorial : SupportiveScriptableTutorial
	{
		[Inject] public IMinesManager MinesManager { get; set; }

		[Inject] public MiningConfig MiningConfig { get; set; }

		[Inject] public IWallet Wallet { get; set; }

		[Inject] public IShop Shop { get; set; }

		

		public override bool IsReady
		{
			get
			{
				var mine = MinesManager.GetMineById(1);
				if (MinesManager.GetCurrentMine() != mine)
				{
					return false;
				}

				// A purchased count equal to the default amount still passes; only exceeding it
				// stops the tutorial.
				if (mine.PurchasedCells.Count > MiningConfig.GetMineConfig(mine).Tiles.DefaultAmount )
				{
					return false;
				}

				var cell = mine.GetNextAvailableToPurchaseCell;
				// First throws if no cell shop item refers to the next purchasable cell.
				var cellShopItem = Shop.GetAll<CellShopItem>()
					.First(shopItem => shopItem.Cell == cell);
				var itemAffordable = cellShopItem.Affordable;

				if (!itemAffordable)
				{
					return false;
				}

				return true;
			}
		}

		protected override void PrepareSteps()
		{
			AddStep("Greet by host")
				.WithHostSaying("tutorialHostTiles");
			// The field view is looked up once, when the steps are prepared.
			var fieldView = Object.FindObjectOfType<MineFieldView>();
			MineCellView cell = null;


			AddStep("Open Buy Tile Window")
				.WithStepStartAction(() =>
				{
					// The cell is resolved when the step starts, so it reflects the mine at that
					// moment rather than at preparation.
					cell = fieldView.GetView(MinesManager.GetCurrentMine().GetNextAvailableToPurchaseCell);
				})
				.WithFocus(() => cell, 75)
				.WithPointingFinger(() => cell, new Vector2(0f, 30f))
				.WaitForSignal<WindowOpening, Window>();

			AddDelay(0.2f);

			TutorialAnchor btn = null;

			AddStep("Buy Tile")
				.WithStepStartAction(() =>
				{
					// The button anchor is looked up only after the window-opening signal and the
					// delay have passed.
					btn = FindAnchor("BuyButton");
				})
				.WithFocus(() => btn)
				.WithPointingFinger(() => btn)
				.WaitForSignal<WindowClosing, Window>()
				.WithAnalyticsEventWhenStepEnds("MineTut_TileBuy");
		}

		/// <summary>
		/// Saving is blocked while this tutorial runs.
		/// </summary>
		public override bool BlocksSave => true;
		public override string Id => "Tutorial.Supportive.Tile";
	}
}
