/*
 * Base for anything Shop can sell. Before paying, Shop reads AvailableToBuy, CanBePurchasedNow and
 * CurrentPrice. It calls the attempt hooks around the payment step and afterwards calls
 * GiveToPlayer with the payment record.
 */
using System.Linq;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Shop
{
    public abstract class ShopItem
    {
        [Inject]
        public IWallet Wallet { get; set; }

        [Inject]
        public AccountValueChanged AccountValueChanged { get; set; }

        //Checks if item is no available after it have been purchaded
        public virtual bool IsExpired => false;
        public bool AvailableToBuy => !IsExpired && !CurrentLock.IsLocked;
        public virtual OkOrError CanBePurchasedNow => OkOrError.Ok;
        /// <summary>
        /// Affordable only when the wallet can cover every listed currency; an empty list counts as
        /// affordable.
        /// </summary>
        public bool Affordable => !IsExpired && CurrentPrice.Currencies.All(currency => Wallet.CanSpend(currency));

        public abstract void GiveToPlayer(BuyShopItemInfo info);
        public abstract string Id { 
            get; 
        }
        public abstract bool IsCataloged { 
            get; 
        }

        public abstract ShopItemLock CurrentLock
        {
            get;
        }
        public abstract ItemPrice CurrentPrice {
            get;
        }

        /// <summary>
        /// Called just before the ad or payment step. OnBuyingAttemptFailed follows only if that
        /// step fails, not after earlier rejections.
        /// </summary>
        public virtual void OnBuyingAttemptStarted()
        {

        }

        public virtual void OnBuyingAttemptFailed()
        {

        }
    }
}
