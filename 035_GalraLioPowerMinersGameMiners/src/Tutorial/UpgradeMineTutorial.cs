/*
 * Supportive tutorial for the first mine capacity upgrade. IsReady allows it only while the
 * current mine is mine 1, its mining zone is still at level 1 and that mine's
 * UpgradeMineCapacityShopItem is affordable. The steps run in order: a host greeting, a tap on the
 * mine level indicator until a window opens, a short delay, a tap on the buy button until an item
 * is bought, and a tap on close until the window closes, which ends with an analytics event.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Views;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial
{
    public class UpgradeMineTutorial : SupportiveScriptableTutorial
    {
        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public IShop Shop { get; set; }

        public override bool IsReady
        {
            get
            {
                Mine firstMine = MinesManager.GetMineById(1);

                if (MinesManager.GetCurrentMine() != firstMine)
                {
                    return false;
                }

                if (firstMine.MiningZone.Level > 1)
                {
                    return false;
                }

                // First requires an upgrade item for the current mine; when none exists it throws
                // instead of returning false.
                ShopItem firstUpgradeMineCapacityShopItem = Shop.GetAll<UpgradeMineCapacityShopItem>()
                    .First(shopItem => shopItem.Mine == MinesManager.GetCurrentMine());

                if (!firstUpgradeMineCapacityShopItem.Affordable)
                {
                    return false;
                }

                return true;
            }
        }

        protected override void PrepareSteps()
        {
            AddStep("Greet by host")
                .WithHostSaying("tutorialHostUpgradeMine");

            // One anchor shared by all steps. Each step reassigns it at start, and the focus and
            // finger lambdas read it later, so they always target the current step's anchor.
            TutorialAnchor btn = null;

            AddStep("Click On Mine")
                .WithStepStartAction(() => btn = FindAnchor("MineLevelIndicator"))
                .WithFocus(() => btn)
                .WithPointingFinger(() => btn)
                .WaitForSignal<WindowOpening, Window>();

            // A 0.2 delay separates the window opening from the BuyButton lookup, which runs at
            // the next step's start.
            AddDelay(.2f);
            
            AddStep("Buy Tile")
                .WithStepStartAction(() => btn = FindAnchor("BuyButton"))
                .WithFocus(() => btn, 200, false, false, false)
                .WithPointingFinger(() => btn)
                .WaitForSignal<ShopItemBought, ShopItemBoughtArgs>();

            AddStep("Close Window")
                .WithStepStartAction(() => btn = FindAnchor("CloseButton"))
                .WithFocus(() => btn)
                .WithPointingFinger(() => btn, new Vector2(0, 20))
                .WaitForSignal<WindowClosing, Window>()
                .WithAnalyticsEventWhenStepEnds("MineTut_MineUpgraded");
        }

        public override bool BlocksSave => true;

        public override string Id => "Tutorial.Supportive.UpgradeMine";
    }
}
