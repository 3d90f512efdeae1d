/*
 * Declares a purchase that may convert between currencies asynchronously, and the registration of
 * the exchangers it can use.
 */
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Shop
{
    public interface ICurrencyExchanger
    {
        Task<CurrencyExchangerInfo> TryBuyWithConversion(ItemPrice itemPrice, ICurrency fullPrice, string info);

        void RegisterExchanger(Exchanger exchanger);
    }
}
