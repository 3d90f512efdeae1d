/*
 * Base class for views that change with the subscription state. Once the game has started, it
 * listens to the activated and deactivated signals and refreshes once straight away. Each refresh
 * passes the manager's current IsActive to the subclass's OnSubscriptionChanged. Listeners are
 * removed on destroy, and the null-conditional calls cover signals that were never injected.
 */
namespace Fenradex.Shop.Subscription.Views
{
    using Game.Flow;
    using Logic;
    using strange.extensions.mediation.impl;

    internal abstract class BaseSubscriptionView : View
    {
        [Inject] public ISubscriptionManager SubscriptionManager { protected get; set; }

        [Inject] public SubscriptionActivated SubscriptionActivated { private get; set; }

        [Inject] public SubscriptionDeactivated SubscriptionDeactivated { private get; set; }

        [Inject] public GameStartedAwaiter GameStartedAwaiter { private get; set; }

        
        protected override void Start()
        {
            base.Start();

            GameStartedAwaiter.OnGameStarted(() =>
            {
                SubscriptionActivated.AddListener(OnSubscriptionActivated);
                SubscriptionDeactivated.AddListener(Refresh);

                Refresh();
            });
        }

        protected override void OnDestroy()
        {
            base.OnDestroy();
            SubscriptionActivated?.RemoveListener(OnSubscriptionActivated);
            SubscriptionDeactivated?.RemoveListener(Refresh);
        }

        /// <summary>
        /// The activated signal carries arguments, so this adapter lets it share Refresh; the
        /// arguments are ignored.
        /// </summary>
        private void OnSubscriptionActivated(SubscriptionActivatedArgs args)
        {
            Refresh();
        }

        protected void Refresh()
        {
            OnSubscriptionChanged(SubscriptionManager.IsActive);
        }

        protected abstract void OnSubscriptionChanged(bool isActive);
    }
}
