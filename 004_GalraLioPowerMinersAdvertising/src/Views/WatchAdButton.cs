/*
 * Exposes rewarded video availability as a bindable IsAvailable property for the UI binding layer.
 * Start reads the current availability and then follows the advertiser's change event, and
 * OnDestroy unsubscribes. PropertyChanged fires only when the value actually changes.
 */
using System.ComponentModel;
using Fenradex.Advertising;
using strange.extensions.mediation.impl;
using UnityWeld.Binding;

namespace GalraLio.PowerMiners.Advertising.Views
{
    [Binding]
    public sealed class WatchAdButton : View, INotifyPropertyChanged
    {
        [Inject]
        public IAdvertiser Advertiser { private get; set; }
        
        private bool _isAvailable;
        
        [Binding]
        public bool IsAvailable
        {
            get => _isAvailable;
            private set
            {
                // Skipping equal values stops repeated availability events from raising
                // PropertyChanged again.
                if (_isAvailable == value)
                    return;

                _isAvailable = value;

                OnPropertyChanged(nameof(IsAvailable));
            }
        }
        
        protected override void Start()
        {
            base.Start();

            // The first value comes from HasRewardedVideos, and later updates arrive through the
            // event.
            IsAvailable = Advertiser.HasRewardedVideos;
            Advertiser.RewardedAdAvailabilityChanged += OnRewardedAdAvailabilityChanged;
        }
		  
        protected override void OnDestroy()
        {
            base.OnDestroy();

            // Advertiser may be null if injection did not happen before the object is destroyed.
            if (Advertiser != null)
                Advertiser.RewardedAdAvailabilityChanged -= OnRewardedAdAvailabilityChanged;
        }

        private void OnRewardedAdAvailabilityChanged(bool status)
        {
            IsAvailable = status;
        }

#region INotifyPropertyChanged implementation
        public event PropertyChangedEventHandler PropertyChanged;
        public void OnPropertyChanged(string propertyName)
        {
            // Copying the delegate first means a handler removed between the null check and the
            // call cannot cause a null invocation.
            var handler = PropertyChanged;
            handler?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
#endregion
    }
}
