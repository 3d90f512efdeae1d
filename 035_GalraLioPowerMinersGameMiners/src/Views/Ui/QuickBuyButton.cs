/*
 * Shows a one-tap purchase button for the miner at the level last bought in the current mine, and
 * exposes that level, the price, the currency icon and affordability as UnityWeld-bound
 * properties. Dependencies arrive by injection. Awake wires the button click to Buy, and Start
 * subscribes to crate drops and to game start. Game start then adds a subscription to account
 * value changes. Each of these signals funnels into Refresh, which looks the shop item up again
 * and republishes the bound values. Buy purchases whichever item the latest Refresh cached, so the
 * button depends on Refresh having run first.
 */
using System.ComponentModel;
using System.Linq;
using JetBrains.Annotations;
using strange.extensions.mediation.impl;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.Core.Wallet.Views;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Shop;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using GalraLio.Utils;
using UnityEngine;
using UnityEngine.UI;
using UnityWeld.Binding;
using Object = UnityEngine.Object;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui
{
    [RequireComponent(typeof(Button))]
    [Binding]
    public class QuickBuyButton : View, INotifyPropertyChanged
    {
        [Inject]
        public Crates.CrateDropped CrateDropped { get; set; }
       
        [Inject]
        public IMinesManager MinesManager { get; set; }
        
        [Inject]
        public Flow.GameStarted GameStarted { get; set; }
        
        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }
        
        [Inject]
        public IShop Shop
        {
            get => _shop;
            set
            {
                // Each bindable setter here returns early on an equal value, so PropertyChanged
                // fires only on a real change and bound views are not updated needlessly.
                if (Equals(_shop, value))
                {
                    return;
                }
                _shop = value;
                OnPropertyChanged(nameof(Shop));
            }
        }

        [Binding]
        public int MinerLevel
        {
            get => _MinerLevel;
            set
            {
                if (_MinerLevel == value)
                {
                    return;
                }
                _MinerLevel = value;
                OnPropertyChanged(nameof(MinerLevel));
            }
        }
        
        [Binding]
        public Amount Price
        {
            get => _Price;
            set
            {
                if (Equals(_Price, value))
                {
                    return;
                }
                _Price = value;
                OnPropertyChanged(nameof(Price));
            }
        }
        
        [Binding]
        public Sprite Icon
        {
            get => _Icon;
            set
            {
                if (Equals(_Icon, value))
                {
                    return;
                }
                _Icon = value;
                OnPropertyChanged(nameof(Icon));
            }
        }
        
        [Binding]
        public bool Affordable
        {
            get => _Affordable;
            set
            {
                if (_Affordable == value)
                {
                    return;
                }
                _Affordable = value;
                OnPropertyChanged(nameof(Affordable));
            }
        }

        private IShop _shop;
        /// <summary>
        /// Starts at 1, the same floor Refresh applies to the bought level.
        /// </summary>
        private int _MinerLevel = 1;
        private Amount _Price;
        private Sprite _Icon;
        private bool _Affordable;
        /// <summary>
        /// Set by Refresh and read by Buy; it is null until the first Refresh.
        /// </summary>
        private MinerShopItem item;

        public event PropertyChangedEventHandler PropertyChanged;

        protected override void Awake()
        {
            base.Awake();
            GetComponent<Button>().onClick.AddListener(Buy);
        }

        protected override void Start()
        {
            base.Start();
            CrateDropped.AddListener(OnMinerCrateDropped);
            GameStarted.AddListener(OnGameStarted);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional calls let destruction proceed even when injection never filled
            // these signals.
            CrateDropped?.RemoveListener(OnMinerCrateDropped);
            GameStarted?.RemoveListener(OnGameStarted);
            AccountValueChanged?.RemoveListener(OnAccountValueChanged);
        }

        private void OnAccountValueChanged(AccountChangedArgs args)
        {
            Refresh();
        }

        private void OnMinerCrateDropped(Crates.CrateDroppedArgs args)
        {
            Refresh();
        }

        private void OnGameStarted()
        {
            // Account changes are listened for only after the game has started, so balance updates
            // before then do not trigger Refresh.
            AccountValueChanged.AddListener(OnAccountValueChanged);
            Refresh();
        }

        private void Refresh()
        {
            int level = MinesManager.GetCurrentMine().LastBoughtMiner;
            // A LastBoughtMiner of 0 or below is raised to 1, so before anything is bought the
            // button offers the level 1 miner.
            if (level < 1) level = 1;
            
            MinerLevel = level;
            
            // First throws InvalidOperationException if the shop holds no MinerShopItem for this
            // level.
            item = Shop.GetAll<MinerShopItem>().First(shopItem => shopItem.MinerLevel == level);
            
            var currentPrice = item.CurrentPrice;
            ICurrency currency = currentPrice.Currency;

            // Price shows the amount held by the item's current price currency, and Icon takes the
            // wallet icon that matches that currency's type.
            Price = currency.Amount;
            
            Icon = Icons.Get<WalletIcons>().IconByType(currency.Type);

            Affordable = item.Affordable;
        }

        public void Buy()
        {
            Shop.TryBuy(item, false);
        }

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
