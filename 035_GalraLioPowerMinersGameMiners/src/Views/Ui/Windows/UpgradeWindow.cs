/*
 * Base class for upgrade windows bound through UnityWeld. It exposes Price, OldLevel, NewLevel,
 * Affordable and ReachedMaxLevel, and each setter raises PropertyChanged only when the value
 * actually changes. Prepare stops with ReachedMaxLevel set when the level is at or above the
 * maximum. Otherwise it takes the shop item from the options, reads the price and affordability,
 * writes both level labels, and calls PrepareUpgradePlate. Buy purchases through IShop and runs
 * Prepare again on success, so the labels move on by one level or switch to the max state.
 * Subclasses supply the current level, the maximum level and the plate setup.
 */
using System;
using System.ComponentModel;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.Shared.Ui;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    /// <summary>
    /// The Binding attribute exposes this type's marked members to UnityWeld views.
    /// </summary>
    [Binding]
    public abstract class UpgradeWindow : Window<UpgradeWindowOptions>, INotifyPropertyChanged
    {
        //–– Injections
        [Inject] public IShop Shop { get; set; }
        [Inject] public IMinesManager MinesManager { get; set; }
        [Inject] public MiningConfig Config { get; set; }

        //–– Fields
        private Amount price;
        private string oldLevel;
        private string newLevel;
        private bool affordable;
        private bool reachedMaxLevel;

        /// <summary>
        /// Item is null until Prepare gets past the max-level check.
        /// </summary>
        protected ShopItem Item;

        #region Methods.Abstract

        protected abstract void PrepareUpgradePlate();
        protected abstract int GetLevel();
        protected abstract int GetMaxLevel();

        #endregion

        #region Properties.Binding

        [Binding]
        public Amount Price
        {
            get { return price; }
            set
            {
                // The static Equals compares without dereferencing the field, so a null price in
                // either position does not throw.
                if (Equals(price, value)) return;
                price = value;
                OnPropertyChanged(nameof(Price));
            }
        }

        [Binding]
        public string OldLevel
        {
            get { return oldLevel; }
            set
            {
                if (string.Equals(oldLevel, value)) return;
                oldLevel = value;
                OnPropertyChanged(nameof(OldLevel));
            }
        }

        [Binding]
        public string NewLevel
        {
            get { return newLevel; }
            set
            {
                if (string.Equals(newLevel, value)) return;
                newLevel = value;
                OnPropertyChanged(nameof(NewLevel));
            }
        }

        [Binding]
        public bool Affordable
        {
            get { return affordable; }
            set
            {
                if (affordable == value) return;
                affordable = value;
                OnPropertyChanged(nameof(Affordable));
            }
        }

        [Binding]
        public bool ReachedMaxLevel
        {
            get { return reachedMaxLevel; }
            set
            {
                if (reachedMaxLevel == value) return;
                reachedMaxLevel = value;
                OnPropertyChanged(nameof(ReachedMaxLevel));
            }
        }

        #endregion

        #region Implementation.Window

        protected override UpgradeWindowOptions DefaultOptions => new UpgradeWindowOptions();

        protected override void Prepare()
        {
            var currentLevel = GetLevel();
            if (currentLevel >= GetMaxLevel())
            {
                // The early return leaves Item, the price and the labels as earlier Prepare calls
                // set them.
                ReachedMaxLevel = true;
                return;
            }

            Item = Options.ShopItem;
            RefreshPrice();

            // A current level of 3 gives the labels "Level 3" and "Level 4".
            OldLevel = $"Level {currentLevel}";
            NewLevel = $"Level {currentLevel + 1}";

            PrepareUpgradePlate();
        }

        private void RefreshPrice()
        {
            // The price and affordability are read from the item at call time, so each Prepare
            // shows the values current at that moment.
            Price = Item.CurrentPrice.Currency.Amount;
            Affordable = Item.Affordable;
        }

        #endregion

        #region Implementation.WindowMonoBehaviour

        public override void OnBackPressed()
        {
            Close();
        }

        #endregion

        #region Methods.Binding

        [Binding]
        public async void Buy()
        {
            // After a successful purchase, Prepare runs again and reads the raised level; when
            // that reaches the maximum, ReachedMaxLevel turns true.
            if (await Shop.TryBuy(Item))
                Prepare();
        }

        #endregion

        #region Implementation.INotifyPropertyChanged

        /// <summary>
        /// The attribute targets the event's backing delegate field, so serialization skips the
        /// subscribers.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }


    /// <summary>
    /// Carries the shop item that the window buys and prices.
    /// </summary>
    public class UpgradeWindowOptions : IWindowOptions
    {
        public ShopItem ShopItem { get; set; }
    }
}
