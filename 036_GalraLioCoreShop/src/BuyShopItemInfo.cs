/*
 * Records how a shop purchase was paid (listed price, an optional currency exchange, or an ad) and
 * answers how much of one currency type that purchase spent. Shop builds a BuyShopItemInfo after a
 * successful purchase and passes it to the item and to ShopItemBought listeners. GetSpendAmount
 * reads the exchange record when there is one and otherwise the listed price.
 */
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Core.Shop
{
    public sealed class BuyShopItemInfo
    {
        public readonly IList<ICurrency> Currencies;
        public readonly CurrencyExchangerInfo CurrencyExchangerInfo;
        public readonly bool BoughtForAd;

        public BuyShopItemInfo(IList<ICurrency> currencies, CurrencyExchangerInfo currencyExchangerInfo, bool boughtForAd)
        {
            Currencies = currencies;
            CurrencyExchangerInfo = currencyExchangerInfo;
            BoughtForAd = boughtForAd;
        }
    }

    public static class BuyShopItemInfoExtensions
    {
        /// <summary>
        /// Returns 0 for a null record, an ad purchase, or a type that is not found. Example: price
        /// 100 Gold, 60 Gold held, exchange accepted; ExchangerPrice is then [60 Gold, gems], so
        /// asking for Gold gives 60, not 100.
        /// </summary>
        public static Amount GetSpendAmount(this BuyShopItemInfo buyShopItemInfo, CurrencyType type)
        {
            if (buyShopItemInfo == null)
            {
                return 0;
            }         
            if (buyShopItemInfo.BoughtForAd)
            {
                return 0;
            }

            var info = buyShopItemInfo.CurrencyExchangerInfo;
            if (info == null)
            {
                if (buyShopItemInfo.Currencies == null)
                {
                    return 0;
                }
                // Only the first listed currency of the requested type counts.
                foreach (var currency in buyShopItemInfo.Currencies)
                {
                    if (currency.Type == type)
                    {
                        return currency.Amount;
                    }
                }
                return 0;
            }

            // A declined exchange took nothing from the wallet, so nothing was spent for its own type.
            if (!info.IsSuccessful && info.RealPrice.Type == type)
            {
                return 0;
            }

            if (info.ExchangerPrice == null)
            {
                return 0;
            }

            // Once an exchange is recorded, only its list is consulted and the listed price is
            // ignored.
            foreach (var currency in info.ExchangerPrice)
            {
                if (currency.Type == type)
                {
                    return currency.Amount;
                }
            }

            return 0;
        }
    }

    public sealed class CurrencyExchangerInfo
    {
        public readonly bool IsSuccessful;
        public readonly ICurrency RealPrice;
        public readonly IList<ICurrency> ExchangerPrice;

        public CurrencyExchangerInfo(bool isSuccessful, ICurrency realPrice, IList<ICurrency> exchangerPrice)
        {
            IsSuccessful = isSuccessful;
            RealPrice = realPrice;
            ExchangerPrice = exchangerPrice;
        }
    }
}
