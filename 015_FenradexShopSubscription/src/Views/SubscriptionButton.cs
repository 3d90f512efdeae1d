/*
 * Shows a countdown to the subscription's expiry while it is active and hides the button
 * otherwise. The base view calls OnSubscriptionChanged on each refresh. While the subscription is
 * active, a coroutine recomputes Time once per second as ExpireDate minus the provider's current
 * UTC time, formatted by ToReadableFormat. Time raises PropertyChanged only when the text actually
 * changes.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using System;
    using System.Collections;
    using System.ComponentModel;
    using Configs;
    using Localization;
    using UnityEngine;
    using UnityWeld.Binding;

    [Binding]
    internal sealed class SubscriptionButton : BaseSubscriptionView, INotifyPropertyChanged
    {
        private string timeString = string.Empty;
        [Inject] public ITimeProvider TimeProvider { private get; set; }


        [Binding]
        public string Time
        {
            get { return timeString; }
            private set
            {
                if (string.Equals(timeString, value, StringComparison.Ordinal))
                {
                    return;
                }

                timeString = value;
                OnPropertyChanged(nameof(Time));
            }
        }


        private IEnumerator TimerRoutine()
        {
            // Without an expiry date there is nothing to count down, so the routine ends at once
            // and Time keeps its last value.
            if (!SubscriptionManager.ExpireDate.HasValue)
            {
                yield break;
            }

            var waiter = new WaitForSeconds(1);
            // `this` turns false once the component is destroyed, which ends the loop.
            while (this && Application.isPlaying)
            {
                Time = (SubscriptionManager.ExpireDate.Value - TimeProvider.CurrentTime).ToReadableFormat(true, true);
                yield return waiter;
            }
        }

        protected override void OnSubscriptionChanged(bool isActive)
        {
            gameObject.SetActive(isActive);
            if (isActive)
            {
                StartCoroutine(TimerRoutine());
            }
            else
            {
                StopCoroutine(TimerRoutine());
            }
        }


        public event         PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string propertyName)
        {
            var propertyChanged = PropertyChanged;
            propertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
