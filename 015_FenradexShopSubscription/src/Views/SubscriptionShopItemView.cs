/*
 * Shop entry that offers the subscription: the bound CanShow is true only while the subscription
 * is enabled but not active. It refreshes whenever the carousel switches to the Shop plate, and
 * the base view reports subscription changes through OnSubscriptionChanged.
 */
using System;
using System.ComponentModel;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Carousel;
using UnityWeld.Binding;

namespace Fenradex.Shop.Subscription.Views
{
    [Binding]
    internal sealed class SubscriptionShopItemView : BaseSubscriptionView, INotifyPropertyChanged
    {
        #region Dependencies

        [Inject]
        public CarouselSwitched CarouselSwitched { private get; set; }

        #endregion
        
        #region Lifecycle
        
        protected override void Start()
        {
            base.Start();
            CarouselSwitched.AddListener(OnCarouselSwitched);
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // The null-conditional call means destruction without an injected signal does not
            // throw.
            CarouselSwitched?.RemoveListener(OnCarouselSwitched);
        }

        private void OnCarouselSwitched(CarouselSwitchedData data)
        {
            // Switches to other plates are ignored.
            if (data.To == CarouselPlateType.Shop)
            {
                Refresh();
            }
        }
        
        protected override void OnSubscriptionChanged(bool isActive)
        {
            // E.g. an enabled, inactive subscription shows the offer, while an active subscription
            // or an unmet miner level hides it.
            CanShow = SubscriptionManager.IsEnabled && !isActive;
        }

        #endregion

        #region Bindings

        private bool canShow;

        [Binding]
        public bool CanShow
        {
            get => canShow;
            private set
            {
                // Unchanged values raise no notification.
                if (canShow == value)
                {
                    return;
                }

                canShow = value;
                OnPropertyChanged(nameof(CanShow));
            }
        }

        #endregion

        #region INotifyPropertyChanged

        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
