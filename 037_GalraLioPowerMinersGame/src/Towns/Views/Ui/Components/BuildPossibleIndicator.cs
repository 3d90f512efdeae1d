/*
 * Shows how many buildings in the current town the player can afford right now, as a badge count
 * on a notification icon. Nothing is counted until the game has started. From then on the count is
 * recalculated after each wallet account change. It is also recalculated once straight away. The
 * listener is removed again when the view is destroyed.
 */
using System.Linq;
using Fenradex.Game.Flow;
using Fenradex.Utils;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.Shared.Ui.Components;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class BuildPossibleIndicator : strange.extensions.mediation.impl.View
    {
        [NotNull, SerializeField, EditorAssigned] private NotificationIcon notificationIcon;

        [NotNull,Inject] 
        public AccountValueChanged AccountValueChanged { get; set; }
        [NotNull,Inject] 
        public GameStartedAwaiter GameStarted { get; set; }
        [NotNull,Inject] 
        public ITownsManager TownsManager { get; set; }
        [NotNull,Inject]
        public IShop Shop { get; set; }
        [NotNull,Inject] 
        public IWallet Wallet { get; set; }

        protected override void Start()
        {
            base.Start();
            // The wallet subscription waits for game start, so Check never reads towns or shop
            // before the game flow reports it has started.
            GameStarted.OnGameStarted(OnGameStarted);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional removal lets destruction proceed even when the injected event
            // was never set.
            AccountValueChanged?.RemoveListener(OnWalletUpdated);
        }

        private void OnGameStarted()
        {
            AccountValueChanged.AddListener(OnWalletUpdated);
            Check();
        }

        private void OnWalletUpdated(AccountChangedArgs obj)
        {
            Check();
        }

        private void Check()
        {
            // Only shop items whose building belongs to the current town count. For example, with
            // three buildings in town and two affordable, the icon gets 2 under the "buildings"
            // key.
            var town = TownsManager.GetCurrentTown();
            var items = Shop.GetAll<BuildingShopItem>().Where(item => item.Building.Town == town).ToList();
            notificationIcon.Set("buildings",items.Count(item => item.Affordable));
        }
    }
}
