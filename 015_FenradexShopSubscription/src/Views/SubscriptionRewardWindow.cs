/*
 * Window that displays the subscription gem reward that is due and claims it on request. On Start
 * it closes at once if no reward is due, and otherwise exposes the amount as the bound GemsReward;
 * ClaimedReward claims through the manager and then closes.
 */
using System;
using System.ComponentModel;
using Fenradex.Shop.Subscription.Logic;
using LanvoVel.Shared.Ui.Windows;
using UnityWeld.Binding;

namespace Fenradex.Shop.Subscription.Views
{
    [Binding]
    [WindowMeta("SubscriptionRewardWindow")]
    public sealed class SubscriptionRewardWindow : LanvoVel.Shared.Ui.Window, INotifyPropertyChanged
    {
        #region Dependencies

        [Inject]
        public ISubscriptionManager SubscriptionManager { private get; set; }

        #endregion

        #region Lifecycle

        protected override void Start()
        {
            base.Start();
            // The reward may no longer be due by the time the window starts, in which case there
            // is nothing to show.
            if (!SubscriptionManager.GemReward.HasValue)
            {
                Close();
                return;
            }

            GemsReward = SubscriptionManager.GemReward.Value;
        }

        #endregion

        #region Bindings

        private int gemsReward;

        [Binding]
        public int GemsReward
        {
            get => gemsReward;
            private set
            {
                // Setting an unchanged value raises no PropertyChanged.
                if (gemsReward == value)
                {
                    return;
                }

                gemsReward = value;
                OnPropertyChanged(nameof(GemsReward));
            }
        }
        
        /// <summary>
        /// Claiming before closing records the claim time, so GemReward returns null until the next
        /// period passes.
        /// </summary>
        [Binding]
        public void ClaimedReward()
        {
            SubscriptionManager.TryClaimReward();
            Close();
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
