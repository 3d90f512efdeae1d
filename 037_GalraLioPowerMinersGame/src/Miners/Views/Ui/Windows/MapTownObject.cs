/*
 * Drives one town marker on the map, linked by the serialized townIndex to a town in the towns
 * manager. Refresh runs after game start and on every town load. It sets the locked or unlocked
 * visuals, the current-town marker, the earnings area and the price taken from the matching town
 * shop item. A click punches the icon or the lock and shows one of four buttons. Switching, or
 * buying successfully, dispatches a town switch request and blocks clicks until the next town
 * load.
 */
using System.Linq;
using Fenradex.Game.Flow;
using Fenradex.Shared.Popups;
using Fenradex.Utils.Views;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Tutorial;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils;
using GalraLio.Utils;
using LanvoVel.Shared.Utils;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class MapTownObject : View
    {
        [SerializeField]
        private int townIndex;

        [SerializeField]
        private GameObject unlockedTown;

        [SerializeField]
        private TMP_Text townName;

        [SerializeField]
        private Image icon;

        [SerializeField]
        private TMP_Text price;

        [SerializeField]
        private Color lockedIconColor;

        [SerializeField]
        private GameObject lockerWithIcon;

        [SerializeField]
        private GameObject locker;

        [SerializeField]
        private GameObject current;

        [SerializeField, Header("Earnings")]
        private GameObject earnings;

        [SerializeField]
        private TownEarningsIndicator earningsIndicator;

        [Inject]
        public ITownsManager TownsManager { get; set; }

        [Inject]
        public GameStartedAwaiter GameStarted { get; set; }

        [Inject]
        public TownSwitchRequested TownSwitchRequested { get; set; }

        [Inject]
        public TownLoaded TownLoaded { get; set; }

        [Inject]
        public IShop Shop { get; set; }
        
        [Inject]
        public MapEarningScheduleUpdate MapEarningScheduleUpdate { private get; set; }

        [SerializeField, Header("Buttons")]
        private QuickHidingButton buyButton;

        [SerializeField]
        private QuickHidingButton switchButton;

        [SerializeField]
        private QuickHidingButton buyAnotherTownAtFirstButton;

        [SerializeField]
        private QuickHidingButton currentTownButton;

        [SerializeField]
        private TMP_Text buyAnotherTownHint;

        /// <summary>
        /// Set by Refresh. It stays null before game start or when no town has townIndex, and
        /// OnClick ignores clicks while it is null.
        /// </summary>
        private Town town;
        private ShopItem item;
        /// <summary>
        /// Set when a switch is requested and cleared in OnTownLoaded, so clicks do nothing while a
        /// town loads.
        /// </summary>
        private bool isBlocked;

        protected override void Start()
        {
            base.Start();

            buyButton.Clicked = TryBuy;
            switchButton.Clicked = Switch;
            earningsIndicator.MineIndex = townIndex;
            
            GameStarted.OnGameStarted(() =>
            {
                Refresh();
                MapEarningScheduleUpdate.AddListener(RefreshIndicator);
            });
            TownLoaded.AddListener(OnTownLoaded);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            TownLoaded?.RemoveListener(OnTownLoaded);
            MapEarningScheduleUpdate?.RemoveListener(RefreshIndicator);
        }

        private void OnTownLoaded(Town obj)
        {
            isBlocked = false;
            Refresh();

            // Finds the town with the next lower index; for example, index 2 looks for index 1.
            // That town's name fills the hint asking the player to buy it first. The lowest town
            // has no previous town, so its hint text stays unchanged.
            var previous = TownsManager.AllTowns.FirstOrDefault(t => t.Index == town.Index - 1);
            if (previous != null)
            {
                buyAnotherTownHint.text = "labelBuyAnotherTown".Localize(previous.Name);
            }
        }

        private void Switch()
        {
            isBlocked = true;
            TownSwitchRequested.Dispatch(town);
        }

        /// <summary>
        /// Only a true result blocks the marker and requests a switch to the bought town. A false
        /// result leaves clicks enabled and changes nothing.
        /// </summary>
        private async void TryBuy()
        {
            var result = await Shop.TryBuy(item);
            if (result)
            {
                isBlocked = true;
                TownSwitchRequested.Dispatch(town);
            }
        }

        private async void Refresh()
        {
            town = TownsManager.GetTownByIndex(townIndex);
            if (town == null)
            {
                return;
            }

            // Matches the shop item by town reference. When no TownShopItem exists for this town,
            // item stays null and the price is hidden below.
            item = Shop.GetAll<TownShopItem>().FirstOrDefault(shopItem => shopItem.Town == town);

            lockerWithIcon.SetActive(!town.Unlocked);
            unlockedTown.SetActive(town.Unlocked);

            var isCurrent = town == TownsManager.GetCurrentTown();
            // Earnings appear only for unlocked towns other than the current one; the current town
            // shows the current marker instead.
            earnings.SetActive(town.Unlocked && !isCurrent);
            current.SetActive(isCurrent);

            townName.text = town.Name;

            // The price is shown or hidden by toggling its parent object. Both an item and
            // AvailableToBuy are required to show it.
            if (item != null && town.AvailableToBuy)
            {
                price.transform.parent.gameObject.SetActive(true);
                price.SetText(item.CurrentPrice.Currency.AsText());
            }
            else
            {
                price.transform.parent.gameObject.SetActive(false);
            }
        }
        
        private void RefreshIndicator()
        {
            earningsIndicator.Refresh();
        }

        [UsedImplicitly]
        public async void OnClick()
        {
            if (isBlocked || town == null)
            {
                return;
            }

            // There are four outcomes: unlocked current town shows currentTownButton, any other
            // unlocked town shows switchButton, a locked town for sale shows buyButton, and a
            // locked town not for sale shows buyAnotherTownAtFirstButton.
            if (town.Unlocked)
            {
                Punch(icon.transform);
                
                if (town == TownsManager.GetCurrentTown())
                {
                    currentTownButton.Show();
                }
                else
                {
                    switchButton.Show();
                }
            }
            else
            {
                Punch(locker.transform);
                
                if (town.AvailableToBuy)
                {
                    buyButton.Show();
                }
                else
                {
                    buyAnotherTownAtFirstButton.Show();
                }
            }
        }

        /// <summary>
        /// One punch animation shared by the icon and the locker; because it is static, it needs no
        /// instance.
        /// </summary>
        internal static void Punch(Transform tr)
        {
            tr.Punch(1, 0.05f, 0.2f);
        }
    }
}
