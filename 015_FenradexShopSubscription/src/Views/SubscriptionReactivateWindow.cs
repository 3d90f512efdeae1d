/*
 * Lets the player reopen the subscription offer. On start it closes any open reward or offer
 * window. Its Reactivate button opens a fresh offer window on the overlay root and then closes
 * this window.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using LanvoVel.Shared.Ui;
    using LanvoVel.Shared.Ui.Windows;
    using UnityWeld.Binding;
    using Window = LanvoVel.Shared.Ui.Window;

    [Binding, WindowMeta("SubscriptionReactivateWindow")]
    internal sealed class SubscriptionReactivateWindow : Window
    {
        [Inject] public UiBuilder UiBuilder { private get; set; }

        
        protected override void Start()
        {
            base.Start();

            // With no window open there is nothing to close, so the loop is skipped.
            if (!UiBuilder.IsAnyWindowsOpened)
            {
                return;
            }

            foreach (var window in UiBuilder.CurrentWindows)
            {
                if (window is SubscriptionRewardWindow || window is SubscriptionOfferWindow)
                {
                    window.Close();
                }
            }

        }
        
        [Binding]
        public void Reactivate()
        {
            UiBuilder.CreateWindow<SubscriptionOfferWindow>(UiRootType.Overlay);
            Close();
        }

        [Binding]
        public void CloseWindow()
        {
            Close();
        }
    }
}
