/*
 * Drop target that sends a dragged miner to work in the current mine. InteractWith is reached
 * through MinerDraggable.FinishDrag; it refuses while MinerRestrictions forbids sending, otherwise
 * asks the current mine to TrySendToWork and shows a localized popup on failure. A false result
 * makes the draggable return the miner. PlaceMiner hands an existing view to the MineView, and
 * OnMinerStoppedWorking undoes that.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Views.UI;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    [UsedImplicitly(ImplicitUseTargetFlags.WithMembers)]
    public class MiningZoneView : InjectableView<MiningZoneView>, IMinerDragGoal
    {
        [Inject]
        public UiBuilder UiBuilder { get; set; }
     
        [Inject]
        public MinerStoppedWorking MinerStoppedWorking { get; set; }
        
        [Inject]
        public IMinesManager MinesManager { get; set; }
        
        [Inject]
        public MinerRestrictions MinerRestrictions { get; set; }
        
        [Inject]
        public IMinerViewProvider MinerViewProvider { get; set; }
        
        private MineView mine;

        protected override void Awake()
        {
            base.Awake();
            // The mine view is looked up among the children in Awake, before Start subscribes the
            // handler that uses it.
            mine = GetComponentInChildren<MineView>();
        }

        protected override void Start()
        {
            base.Start();

            MinerStoppedWorking.AddListener(OnMinerStoppedWorking);
        }

        private void OnMinerStoppedWorking(Miner miner)
        {
            // Resets the portrait to idle and the scale to one, makes the view clickable again,
            // then removes it from the mine.
            var view = MinerViewProvider.GetView(miner);
            view.Portrait.ReturnToIdle();
            view.transform.localScale = Vector3.one;
            view.OnMinerStoppedWorking();
            mine.RemoveMiner(view);
        }

        [PublicAPI]
        public void PlaceMiner(Miner miner, Animated animated)
        {
            var view = MinerViewProvider.GetView(miner);
            
            // Disables raycasts on the view and kills its pop-in tween before it is moved into the
            // mine.
            view.OnMovedToWork();
            mine.PlaceMiner(view, animated);
        }

        public bool InteractWith(Miner miner)
        {
            // Refusing here sends the miner back to its cell and shows no popup.
            if (MinerRestrictions.SendingToMineForbidden)
            {
                return false;
            }
            
            var result = MinesManager.GetCurrentMine().TrySendToWork(miner, Animated.Enabled);
            if (!result)
            {
                // The popup is shown only when the mine rejects the miner, not when restrictions
                // forbid sending.
                UiBuilder.CreateWindowWithOptions<InfoPopUp>(new InfoPopUpOptions { Text = L10n.Localize("popupErrorUpgradeMine") });
            }

            return result;
        }

        /// <summary>
        /// No hover feedback is given when a dragged miner enters or leaves the zone.
        /// </summary>
        public void OnElementEnter()
        {
        }

        public void OnElementExit()
        {
        }

        /// <summary>
        /// Every draggable gets the same constant attraction.
        /// </summary>
        public float AttractionFor(UiDraggable draggable) => 1F;

        public float Attraction => 1F;
    }
}
