/*
 * Shows a notification icon with the number of buildings in the current town whose bonus generator
 * is ready to collect, and hides it when that number is zero. The count is rebuilt from scratch on
 * bonus inventory updates, on each ready-to-collect signal and when the game starts.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components {
    [RequireComponent(typeof(NotificationIcon))]
    public class BonusesReadyToCollectIndicator : strange.extensions.mediation.impl.View {
        private NotificationIcon notificationIcon;
        private System.Action onGameStarted;
        
        [Inject]
        public BonusInventoryUpdated BonusInventoryUpdated { get; set; }

        [Inject]
        public BonusReadyToCollect BonusReadyToCollect { get; set; }

        [Inject]
        public GameStarted GameStarted { get; set; }
        
        [Inject]
        public ITownsManager TownsManager { get; set; }

        protected override void Start() {
            notificationIcon = GetComponent<NotificationIcon>();
            // Hidden before any listener is attached, so the icon stays empty until the first
            // check.
            notificationIcon.QuickHide();
            base.Start();
            BonusInventoryUpdated.AddListener(Check);
            BonusReadyToCollect.AddListener(OnBonusReadyToCollect);
            // Kept in a field so the same delegate can be removed later. Being non-null also tells
            // OnDestroy that Start subscribed.
            onGameStarted = () => Check();
            GameStarted.AddListener(onGameStarted);
        }

        protected override void OnDestroy() {
            if (onGameStarted != null) {
                BonusInventoryUpdated.RemoveListener(Check);
                BonusReadyToCollect.RemoveListener(OnBonusReadyToCollect);
                GameStarted.RemoveListener(onGameStarted);
                onGameStarted = null;
            }
            base.OnDestroy();
        }

        private void OnBonusReadyToCollect(Miners.Bonuses.Bonus bonus, Building building) {
            Check();
        }

        private void Check() {
            var town = TownsManager.GetCurrentTown();
            var count = town.Buildings.Count(building => building.BonusGenerator.IsReadyToCollect);
            // A count of 3 shows "3", and a count of 0 hides the icon.
            notificationIcon.SetVisibleTo(count != 0, count.ToString());
        }
    }
}
