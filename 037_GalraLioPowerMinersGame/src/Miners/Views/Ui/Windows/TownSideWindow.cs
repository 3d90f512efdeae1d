/*
 * Implements the map collect side window and the shop item it sells. MapCollectSideWindow lists
 * each unlocked town as a CollectMineViewModel and sums the offline earnings of every mine except
 * the current one. It refreshes the rows and the total on each MapEarningScheduleUpdate signal.
 * CollectX2 puts twice the last total into a CollectAllShopItem and buys it through the shop,
 * closing the window on success. Granting the item pays the coins and sets every mine's visit time
 * to now.
 */
using System;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Resource;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.PowerMiners.Game.Towns.Views;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.PowerMiners.Tutorial.Logic;
using Object = UnityEngine.Object;
using Sequence = DG.Tweening.Sequence;
using DG.Tweening;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Towns.Tutorial;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using LanvoVel.Shared.Ui;
using GalraLio.Utils;
using UnityEngine;
using UnityWeld.Binding;
using strange.extensions.mediation.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class CollectAllShopItem : UncatalogedShopItem
    {
        /// <summary>
        /// The coin amount is fixed at construction; the window passes either its current total or
        /// double that total.
        /// </summary>
        private readonly Amount total;

        [Inject]
        public IRewarder Rewarder { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public ITutor Tutor { get; set; }

        [Inject]
        public IMineVisitTimeChecker MineVisitTimeChecker { get; set; }

        public CollectAllShopItem(Amount total)
        {
            this.total = total;
        }

        public override void GiveToPlayer(BuyShopItemInfo info)
        {
            // Pays the fixed total as IdleCoins under the same placement name used by the ad
            // price.
            Rewarder.GiveReward(new CurrencyReward(total.Of<IdleCoins>(), "MapCollect_X2"));

            var mines = MinesManager.GetAllMines();
            // Records the current UTC time as the visit time of every mine, including the current
            // one, after the coins have been given.
            foreach (var mine in mines)
            {
                MineVisitTimeChecker.RegisterMineVisitTime(mine, DateTime.UtcNow);
            }
        }

        public override string Id => "collect.all.x2";

        public override ItemPrice CurrentPrice
        {
            get
            {
                // The price is rebuilt on every read, so the tutorial check is always current. The
                // coin cost is int.MaxValue and AvailableForAd offers the item through the
                // MapCollect_X2 placement. While CollectAllButtonTutorial runs, MakeFree applies
                // instead.
                var price = new ItemPrice(int.MaxValue.Of<IdleCoins>())
                {
                    AvailableForAd = true, Placement = "MapCollect_X2"
                };

                if (Tutor.IsTutorialRunning<CollectAllButtonTutorial>())
                {
                    price.MakeFree();
                }

                return price;
            }
        }
    }
    
    [Binding]
    public class MapCollectSideWindow : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private IMinesManager minesManager;
        private ITownsManager townsManager;
        private IShop shop;
        private IOfflineEarningsCalculator offlineEarningsCalculator;
        private MapEarningScheduleUpdate mapEarningScheduleUpdate;

        /// <summary>
        /// Every injected or bound setter below follows the same rule: an equal value returns
        /// early, and any other value is stored and raises PropertyChanged.
        /// </summary>
        [Inject]
        public IMinesManager MinesManager
        {
            get => minesManager;
            set
            {
                if (Equals(minesManager, value))
                {
                    return;
                }

                minesManager = value;
                OnPropertyChanged(nameof(MinesManager));
            }
        }

        [Inject]
        public ITownsManager TownsManager
        {
            get => townsManager;
            set
            {
                if (Equals(townsManager, value))
                {
                    return;
                }

                townsManager = value;
                OnPropertyChanged(nameof(TownsManager));
            }
        }

        [Inject]
        public IShop Shop
        {
            get => shop;
            set
            {
                if (Equals(shop, value))
                {
                    return;
                }

                shop = value;
                OnPropertyChanged(nameof(Shop));
            }
        }

        [Inject]
        public IOfflineEarningsCalculator OfflineEarningsCalculator
        {
            get => offlineEarningsCalculator;
            set
            {
                if (Equals(offlineEarningsCalculator, value))
                {
                    return;
                }

                offlineEarningsCalculator = value;
                OnPropertyChanged(nameof(OfflineEarningsCalculator));
            }
        }
        
        [Inject]
        public MapEarningScheduleUpdate MapEarningScheduleUpdate
        {
            // The getter is private; Start and OnDestroy use the backing field directly.
            private get => mapEarningScheduleUpdate;
            set
            {
                if (Equals(mapEarningScheduleUpdate, value))
                {
                    return;
                }

                mapEarningScheduleUpdate = value;
                OnPropertyChanged(nameof(MapEarningScheduleUpdate));
            }
        }

        public override bool TransparentBack => true;
        public override bool CloseOnBackgroundClick => true;

        [Binding]
        public ObservableList<CollectMineViewModel> Mines
        {
            get => mines;
            private set
            {
                if (Equals(mines, value))
                {
                    return;
                }

                mines = value;
                OnPropertyChanged(nameof(Mines));
            }
        }

        [Binding]
        public string TotalEarned
        {
            get => totalEarned;
            private set
            {
                if (string.Equals(totalEarned, value, StringComparison.Ordinal))
                {
                    return;
                }

                totalEarned = value;
                OnPropertyChanged(nameof(TotalEarned));
            }
        }

        [Binding]
        public bool IsFree
        {
            get => isFree;
            private set
            {
                if (isFree == value)
                {
                    return;
                }

                isFree = value;
                OnPropertyChanged(nameof(IsFree));
            }
        }

        private ObservableList<CollectMineViewModel> mines = new ObservableList<CollectMineViewModel>();
        private string totalEarned = "";
        private bool isFree;
        /// <summary>
        /// Updated by RefreshRoutine. The item that Start builds receives this value before the
        /// first refresh has run.
        /// </summary>
        private Amount currentTotal;

        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        protected override void Start()
        {
            base.Start();

            var towns = TownsManager.AllTowns;
            // Index i is kept so that IsLast marks only the final entry of AllTowns. If that final
            // town is locked, no row gets IsLast.
            for (var i = 0; i < towns.Count; i++)
            {
                var town = towns[i];
                if (!town.Unlocked)
                {
                    continue;
                }
                
                var isLast = i == towns.Count - 1;

                Mines.Add(new CollectMineViewModel()
                {
                    Index = town.Index,
                    Resource = MinesManager.GetAllMines().First(mine => mine.Index == town.Index).Resource.Icon(),
                    IsCurrent = town == TownsManager.GetCurrentTown(),
                    Name = town.Name, IsLast = isLast
                });
            }

            // This item is built only to read its price. When it is free, because the tutorial is
            // running, IsFree is set once here.
            var item = new CollectAllShopItem(currentTotal);
            Shop.PrepareItem(item);

            if (item.CurrentPrice.IsFree)
            {
                IsFree = true;
            }
            
            // RefreshRoutine also runs once directly, so rows and total are filled without waiting
            // for the first schedule update.
            mapEarningScheduleUpdate.AddListener(RefreshRoutine);
            RefreshRoutine();
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            
            mapEarningScheduleUpdate?.RemoveListener(RefreshRoutine);
        }

        /// <summary>
        /// Each row is told to refresh through its RefreshRequested event. The total is then
        /// recomputed and shown as IdleCoins text.
        /// </summary>
        private void RefreshRoutine()
        {
            foreach (var mine in Mines)
            {
                mine.RequestRefresh();
            }

            currentTotal = CalculateTotal();
            TotalEarned = currentTotal.Of<IdleCoins>().AsText();
        }

        private Amount CalculateTotal()
        {
            // The current mine is left out. For example, mines earning 100, 40 and 60 offline,
            // with the 100 one current, give a total of 100.
            var current = MinesManager.GetCurrentMine();
            return (Amount) MinesManager.GetAllMines()
                .Where(mine => mine != current)
                .Sum(mine => (double) OfflineEarningsCalculator.CalculateOfflineEarningsFor(mine));
        }

        [Binding]
        public async void CollectX2()
        {
            // Uses double the last computed total; for example, a shown total of 100 builds an
            // item that pays 200.
            var item = new CollectAllShopItem(currentTotal * 2);
            Shop.PrepareItem(item);

            var result = await Shop.TryBuy(item, true);
            if (result)
            {
                // The window closes only on a successful purchase; a false result leaves it open.
                base.Close();
            }
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
    }

    /// <summary>
    /// Row data for one unlocked town. It raises no property change events; its only update signal
    /// is RefreshRequested, fired by RequestRefresh.
    /// </summary>
    [Binding]
    public class CollectMineViewModel
    {
        [Binding]
        public int Index { get; set; }
        
        [Binding]
        public bool IsCurrent { get; set; }
        
        [Binding]
        public string Name { get; set; }
        
        [Binding]
        public bool IsLast { get; set; }
        
        [Binding]
        public Sprite Resource { get; set; }

        [Binding] 
        public event Action RefreshRequested;

        public void RequestRefresh()
        {
            RefreshRequested?.Invoke();
        }
    }
}
