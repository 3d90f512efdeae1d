/*
 * Runs a supportive tutorial that walks the player through upgrading the first mine's conveyor:
 * open the conveyor window, buy the upgrade, and close the window. IsReady gates it using the
 * injected MinesManager and Shop. btn is shared by the steps, and each step reassigns it at start
 * so the focus and finger follow the current anchor.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using UnityEngine;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.Core.Shop;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial
{
    public class UpgradeConveyorTutorial : SupportiveScriptableTutorial
    {
        public override string Id => "Tutorial.Supportive.UpgradeConveyor";

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public IShop Shop { get; set; }

        public override bool IsReady
        {
            get
            {
                // Ready only while the current mine is mine 1, its conveyor level is at most 1,
                // and that mine's conveyor upgrade item is affordable. First throws if the shop
                // has no such item for the current mine.
                var firstMine = MinesManager.GetMineById(1);
                if (MinesManager.GetCurrentMine() != firstMine) { return false; }
                if (firstMine.Conveyor.Level > 1) { return false; }
                if (!Shop.GetAll<UpgradeConveyorShopItem>().First(shopItem => shopItem.Mine == MinesManager.GetCurrentMine()).Affordable) { return false; }
                return true;
            }
        }

        protected override void PrepareSteps()
        {
            AddStep("Greet by host").WithHostSaying("tutorialHostUpgradeConveyor");
            TutorialAnchor btn = null;
            AddStep("Click On Conveyor").WithStepStartAction(() => {
                btn = FindAnchor("ConveyorLevelIndicator");
            }).WithFocus(() => btn).WithPointingFinger(() => btn).WaitForSignal<WindowOpening, Window>();

            AddDelay(0.2f);
            AddStep("Buy Tile").WithStepStartAction(() => {
                btn = FindAnchor("BuyButton");
            }).WithFocus(() => btn, 200, false, false, false, false)
            .WithPointingFinger(() => btn)
            .WaitForSignal<ShopItemBought, ShopItemBoughtArgs>();
            AddStep("Close Window").WithStepStartAction(() => {
                btn = FindAnchor("CloseButton");
            }).WithFocus(() => btn).WithPointingFinger(() => btn, new Vector2(0, 20))
            .WaitForSignal<WindowClosing, Window>().WithAnalyticsEventWhenStepEnds("MineTut_TileConveyorUpgraded");
        }
        public override bool BlocksSave => true;
    }
}
