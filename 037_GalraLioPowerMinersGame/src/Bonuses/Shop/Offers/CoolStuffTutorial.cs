/*
 * Builds the shop-feature tutorial as an ordered chain of steps in PrepareSteps. Swiping is turned
 * off, then the player is pointed to the shop button and then to an offer. If a crate appears, it
 * is pointed at until a miner spawns, and swiping is turned back on at the end. Each step waits
 * for its signal, so focus and finger stay until that event fires.
 */
using Fenradex.Game.Flow;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using GalraLio.PowerMiners.Tutorial.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Bonuses.Shop.Offers
{
    public class CoolStuffTutorial : FeatureTutorial<ShopFeature>
    {
        public override bool BlocksSave => true;
        public override string Id => "Tutorial.CoolStuff";

        protected override void PrepareSteps()
        {
            AddStep("Switch To Shop").WithAction(new SetSwipeAllowedToTutorialAction(false))
                .WithFocus(() => FindAnchor("ShopButton"), 1, true, true, true, false)
                .WithPointingFinger(() => FindAnchor("ShopButton"), new Vector2(0f, 30f))
                .WaitForSignal<CarouselSwitched, CarouselSwitchedData>()
                .WithAnalyticsEventWhenStepEnds("MineTut_55_ShopUnlock");
            
            AddDelay(0.3f);
            AddStep("Greet by host").WithHostSaying("tutorialHostShopGreeting");

            // The lambdas below capture this variable, and it is filled only when the Claim step
            // starts. Focus and finger therefore use the anchor found at that moment, not one
            // found while the steps are built.
            TutorialAnchor btn = null;
            AddStep("Claim").WithStepStartAction(() => btn = FindAnchor("OfferItem", anchor => anchor.transform.position.x))
                .WithFocus(() => btn, 200, true, false, true, false)
                .WithPointingFinger(() => btn, new Vector2(0f, 30f))
                .WaitForSignal<ShopItemBought, ShopItemBoughtArgs>();
            
            AddDelay(0.3f);
            
            CrateView crate = null;
            // SkipIf searches the scene on its own, so the step is skipped when no crate view
            // exists.
            AddStep("Open Crate").WithStepStartAction(() => crate = Object.FindObjectOfType<CrateView>()).SkipIf(() => Object.FindObjectOfType<CrateView>() == null)
                .WithFocus(() => crate, 100, true, true, true, false)
                .WithPointingFinger(() => crate, Vector2.zero)
                .WaitForSignal<MinerSpawned, MinerSpawnedArgs>().WithAction(new RemoveFocusOnStepEndTutorialAction());
            
            AddStep("Allow swipe and end").WithAction(new SetSwipeAllowedToTutorialAction(true));
        }
    }
}
