/*
 * Exposes two bindable properties for an avatar frame: whether a subscription is active, and the
 * frame colour that follows from it. After the game has started, it listens to the activated and
 * deactivated signals and rechecks the manager's IsActive on each, plus once immediately. Both
 * setters raise PropertyChanged only on a real change, so a repeated check with the same state
 * sends no notification to the bound UI.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using System.Collections.Generic;
    using System.ComponentModel;
    using Game.Flow;
    using Logic;
    using strange.extensions.mediation.impl;
    using UnityEngine;
    using UnityWeld.Binding;

    [Binding]
    internal sealed class SubscriptionAvatarView : View, INotifyPropertyChanged
    {
        /// <summary>
        /// Frame colour used while the subscription is active; defaultColor is used otherwise.
        /// </summary>
        private static readonly Color subscription = new Color(1, 0.7294118f, 0.1568628f);
        private static readonly Color defaultColor = new Color(0.8207547f, 0.8207547f, 0.8207547f);
        private          Color        frameColor;
        private          bool         isSubscriptionActive;

        [Inject] public ISubscriptionManager SubscriptionManager { private get; set; }

        [Inject] public SubscriptionActivated SubscriptionActivated { private get; set; }

        [Inject] public SubscriptionDeactivated SubscriptionDeactivated { private get; set; }

        [Inject] public GameStartedAwaiter GameStartedAwaiter { private get; set; }

        [Binding]
        public Color FrameColor
        {
            get { return frameColor; }
            private set
            {
                // Uses the default comparer for Color, so assigning an identical colour raises no
                // PropertyChanged.
                if (EqualityComparer<Color>.Default.Equals(frameColor, value))
                {
                    return;
                }

                frameColor = value;
                OnPropertyChanged(nameof(FrameColor));
            }
        }

        [Binding]
        public bool IsSubscriptionActive
        {
            get { return isSubscriptionActive; }
            private set
            {
                if (isSubscriptionActive == value)
                {
                    return;
                }

                isSubscriptionActive = value;
                OnPropertyChanged(nameof(IsSubscriptionActive));
            }
        }

        protected override void Start()
        {
            base.Start();

            // The signal listeners and the first check wait until the game has started, so
            // IsActive is not read before then.
            GameStartedAwaiter.OnGameStarted(() =>
            {
                SubscriptionActivated.AddListener(OnSubscriptionActivated);
                SubscriptionDeactivated.AddListener(CheckSubscription);

                CheckSubscription();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            // Null-conditional removal covers signals that were never injected.
            SubscriptionActivated?.RemoveListener(OnSubscriptionActivated);
            SubscriptionDeactivated?.RemoveListener(CheckSubscription);
        }

        private void OnSubscriptionActivated(SubscriptionActivatedArgs args)
        {
            CheckSubscription();
        }

        /// <summary>
        /// IsSubscriptionActive is set first and FrameColor is then chosen from it. For example, on
        /// deactivation both values change and two PropertyChanged events fire, in that order.
        /// </summary>
        private void CheckSubscription()
        {
            IsSubscriptionActive = SubscriptionManager.IsActive;
            FrameColor = IsSubscriptionActive
                ? subscription
                : defaultColor;
        }


        public event         PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// The handler is copied to a local before the call, so a handler removed between the null
        /// check and the invoke cannot cause a null call.
        /// </summary>
        public void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
