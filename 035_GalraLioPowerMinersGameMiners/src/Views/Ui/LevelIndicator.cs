/*
 * Base for bindable level labels: subclasses report a current level, a maximum and an upgrade shop
 * item, and this class turns them into a localized Text and an UpgradeAvailable flag. Start
 * subscribes to the level signal and to mine switches, both of which rewrite Text. Once the game
 * has started, it also renders the level, subscribes to wallet changes and purchases, and computes
 * availability. OnDestroy removes each of those listeners, and Upgrade opens the TWindow upgrade
 * window for the current shop item.
 */
using System;
using System.ComponentModel;
using Fenradex.Game.Flow;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Localization;
using GalraLio.Core.Wallet;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    [Binding]
    public abstract class LevelIndicator<TSignal, TWindow> : View, INotifyPropertyChanged where TSignal : strange.extensions.signal.impl.Signal<int> where TWindow : UpgradeWindow
    {
        private MineSwitched mineSwitched;
        private string text;
        private bool upgradeAvailable;

        [Inject]
        public TSignal LevelUp { get; set; }
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        [Inject]
        public GameStartedAwaiter GameStartedAwaiter { get; set; }
        [Inject]
        public IShop Shop { get; set; }

        [Inject]
        public MineSwitched MineSwitched {
            get => mineSwitched;
            set {
                if (Equals(mineSwitched, value)) {
                    return;
                }

                mineSwitched = value;
                OnPropertyChanged(nameof(MineSwitched));
            }
        }

        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }
        [Inject]
        public ShopItemBought ShopItemBought { get; set; }

        [Binding]
        public string Text {
            get => text;
            private set {
                // Ordinal comparison skips raising PropertyChanged when the localized text is
                // unchanged, so bound views are not refreshed needlessly.
                if (string.Equals(text, value, StringComparison.Ordinal)) {
                    return;
                }

                text = value;
                OnPropertyChanged(nameof(Text));
            }
        }
        
        [Binding]
        public bool UpgradeAvailable {
            get => upgradeAvailable;
            private set {
                if (upgradeAvailable == value) {
                    return;
                }

                upgradeAvailable = value;
                OnPropertyChanged(nameof(UpgradeAvailable));
            }
        }

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;
        
        
        /// <summary>
        /// Wallet and shop listeners are added in OnGameStarted rather than here, so availability
        /// is only evaluated after the game reports it has started.
        /// </summary>
        protected override void Start() {
            base.Start();
            
            LevelUp.AddListener(OnLevelUp);
            GameStartedAwaiter.OnGameStarted(OnGameStarted);
            MineSwitched.AddListener(OnMineSwitched);
        }
        
        
        protected override void OnDestroy() {
            base.OnDestroy();
            // Null-conditional calls let destruction proceed even when a signal property holds no
            // value.
            LevelUp?.RemoveListener(OnLevelUp);
            MineSwitched?.RemoveListener(OnMineSwitched);
            AccountValueChanged?.RemoveListener(CheckUpgradeAvailability);
            ShopItemBought?.RemoveListener(OnShopItemBought);
        }

        private void OnMineSwitched(Mine obj) {
            // The signal's mine argument is unused; the level is re-read from the subclass, which
            // looks at whichever mine is now current.
            OnLevelUp(GetLevel());
        }
        
        private void OnGameStarted() {
            OnLevelUp(GetLevel());

            AccountValueChanged.AddListener(CheckUpgradeAvailability);
            ShopItemBought.AddListener(OnShopItemBought);
            CheckUpgradeAvailability();
        }


        private void OnShopItemBought(ShopItemBoughtArgs args) {
            // Reference comparison with the current mine's upgrade item means purchases of
            // unrelated items do not trigger a re-check.
            if (GetShopItem() == args.Item) {
                CheckUpgradeAvailability();
            }
        }


        /// <summary>
        /// The defaulted argument lets the method serve both as an AccountValueChanged listener and
        /// as a direct call.
        /// </summary>
        private void CheckUpgradeAvailability(AccountChangedArgs args = null) {
            // At the maximum level the flag is false regardless of funds; for example, level 10 of
            // max 10 gives false without touching the shop.
            if (GetLevel() == GetMaxLevel()) {
                UpgradeAvailable = false;
                return;
            }
            
            
            UpgradeAvailable = GetShopItem().Affordable;
        }


        protected abstract int GetLevel();
        protected abstract int GetMaxLevel();
        protected abstract ShopItem GetShopItem();


        private void OnLevelUp(int level) {
            // The level is passed as a formatting argument to the "labelLevel" localization key.
            Text = L10n.Localize("labelLevel", level);
        }

        [Binding]
        public void Upgrade() {
            // The window receives the item looked up at click time, so it matches whichever mine
            // is current then.
            UiBuilder.CreateWindowWithOptions<TWindow>(new UpgradeWindowOptions {
                ShopItem = GetShopItem()
            }, UiRootType.MAIN_UI, false);
        }


        public virtual void OnPropertyChanged(string propertyName) {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
