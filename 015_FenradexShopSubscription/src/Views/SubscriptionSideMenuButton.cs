/*
 * Shows the side menu button only while the base view reports a status of true.
 */
namespace Fenradex.Shop.Subscription.Views
{
    internal sealed class SubscriptionSideMenuButton : BaseSubscriptionView
    {
        protected override void OnSubscriptionChanged(bool status)
        {
            gameObject.SetActive(status);
        }
    }
}
