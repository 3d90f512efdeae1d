/*
 * Opens the town window, telling it whether to show buildings, and keeps a notification counter on
 * the button. The counter is recomputed for the current town on account value changes, shop
 * purchases, and bonus activation or deactivation, and once at game start. With showBuildings on
 * it counts the town's affordable building shop items. Otherwise it counts the town's buildings
 * whose active bonus item is affordable and whose bonus is not already running.
 */
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Shop;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Shared.Ui;
using UnityEngine;
using Fenradex.Game.Flow;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Components
{
    public class TownWindowButton : WindowOpener<TownWindow>
    {
        [SerializeField]
        private bool showBuildings;

        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }
        
        [Inject]
        public ShopItemBought ShopItemBought { get; set; }
        
        [Inject]
        public GameStartedAwaiter GameStartedAwaiter{ get; set; }
        
        [Inject]
        public BonusActivated BonusActivated{ get; set; }
        
        [Inject]
        public BonusDeactivated BonusDeactivated{ get; set; }
        
        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public ITownsManager TownsManager { get; set; }

        [SerializeField]
        private NotificationIcon notification;

        /// <summary>
        /// Built anew on each read from the serialized showBuildings flag.
        /// </summary>
        protected override IWindowOptions Options => new TownWindowOptions()
        {
            ShowBuilding = showBuildings
        };

        protected override void Start()
        {
            base.Start();
            AccountValueChanged.AddListener(UpdateCounter);
            ShopItemBought.AddListener(OnShopItemBought);
            GameStartedAwaiter.OnGameStarted(() =>
            {
                UpdateCounter();
            });
            BonusActivated.AddListener(OnBonusesChanged);
            BonusDeactivated.AddListener(OnBonusesChanged);
        }

        private void OnBonusesChanged(Bonus bonus, GameParametersScope scope)
        {
            UpdateCounter();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            AccountValueChanged?.RemoveListener(UpdateCounter);
            ShopItemBought?.RemoveListener(OnShopItemBought);
            BonusActivated?.RemoveListener(OnBonusesChanged);
            BonusDeactivated?.RemoveListener(OnBonusesChanged);
        }

        private void OnShopItemBought(ShopItemBoughtArgs b)
        {
            UpdateCounter();
        }

        /// <summary>
        /// The optional argument lets the same method serve as the AccountValueChanged listener and
        /// also be called directly by the other handlers.
        /// </summary>
        private void UpdateCounter(AccountChangedArgs b = null)
        {
            // A missing notification reference logs an error on every update instead of throwing.
            if (!notification)
            {
                Debug.LogError("notification error on " + name);
                return;
            }
            Town t = TownsManager.GetCurrentTown();
            // With no current town there is nothing to count, so the badge keeps its previous
            // value.
            if (t == null)
            {
                return;
            }
            const string counter = "counter";
            if (showBuildings)
            {
                notification.Set(counter, Shop.GetAll<BuildingShopItem>().Count(item => item.Building.Town == t && item.Affordable));
            }
            else
            {
                notification.Set(counter,
                    t.Buildings.Select(building => building.ActiveBonusShopItem)
                        .Count(item => item != null && item.Affordable && !item.Bonus.IsActive()));
            }
        }
    }
}
