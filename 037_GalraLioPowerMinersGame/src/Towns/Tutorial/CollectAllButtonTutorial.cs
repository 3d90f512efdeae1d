/*
 * Scripted tutorial that starts once the player switches the carousel to the map while the current
 * mine is not the first one and some miner in the mine with id 1 is working. It then blocks
 * swiping and has the host greet. Next it points at the collect-all button until a window opens,
 * then at the X2 collect button until a shop purchase happens. That last step re-enables swiping
 * and sends an analytics event when it ends. Readiness comes only from the carousel listener,
 * which calls StartIfNeeded right after setting the flag.
 */
using System.Linq;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable.Actions;
using GalraLio.PowerMiners.Tutorial.Views;
using GalraLio.PowerMiners.Views.Carousel;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Tutorial
{
    public class CollectAllButtonTutorial : SimpleScriptableTutorial
    {
        /// <summary>
        /// Only set to true in OnCarouselSwitched; nothing here resets it, so IsReady stays true
        /// once the conditions have been met.
        /// </summary>
        private bool isReady;

        [Inject]
        public ITownsManager TownsManager { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public CarouselSwitched CarouselSwitched { get; set; }
        
        public override bool IsReady => isReady;

        protected override void PrepareSteps()
        {
            AddStep("Block swipe by host")
                .WithAction(new SetSwipeAllowedToTutorialAction(false));

            AddStep("Greet by host")
                .WithHostSaying("tutorialHostCollectGreeting", true, false, false);
            // Shared by both button steps: the focus and finger lambdas read it when invoked, so
            // they see whichever anchor the latest step-start action found.
            TutorialAnchor btn = null;
            
            AddStep("Open Side Window")
                .WithStepStartAction(() =>
                {
                    btn = FindAnchor("CollectAllButton");
                })
                .WithFocus(() => btn, 60, showCircularRadius: false)
                .WithPointingFinger(()=>btn, new Vector2(0, 60))
                .WaitForSignal<WindowOpening, Window>();
            
            AddStep("Collect X2")
                .WithStepStartAction(() =>
                {
                    btn = FindAnchor("CollectX2Button");
                })
                .WithFocus(() => btn, 120, showCircularRadius: false)
                .WithPointingFinger(()=>btn, new Vector2(0, 60))
                .WithAction(new SetSwipeAllowedToTutorialAction(true))
                .WaitForSignal<ShopItemBought, ShopItemBoughtArgs>()
                .WithAnalyticsEventWhenStepEnds("MapTut_Collect");
            

        }

        public override void Subscribe()
        {
            base.Subscribe();
            CarouselSwitched.AddListener(OnCarouselSwitched);
        }

        private void OnCarouselSwitched(CarouselSwitchedData data)
        {
            // Ignores switches to any plate but the map, and any switch made while the current
            // mine is the first one.
            if (data.To != CarouselPlateType.Map || MinesManager.GetCurrentMine().IsFirst())
            {
                return;
            }
            
            // Also stays unready while no miner in the mine with id 1 is working; All over an
            // empty miner list is true, so a mine without miners returns here too.
            if (MinesManager.GetMineById(1).Miners.All(miner => !miner.IsWorking))
            {
                return;
            }
            isReady = true;
            StartIfNeeded();
        }

        public override void Unsubscribe()
        {
            base.Unsubscribe();
            CarouselSwitched.RemoveListener(OnCarouselSwitched);
        }

        public override bool BlocksSave => true;

        public override string Id => "Tutorial.CollectAllButton2";
    }
}
