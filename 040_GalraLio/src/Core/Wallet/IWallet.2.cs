/*
 * Wallet contract for reading balances and accounts, adding currency, and checking or spending it,
 * with an info string per change.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Core.Wallet
{
    public interface IWallet
    {
        Amount GetAmountOf(CurrencyType type);
        Account GetAccount(CurrencyType currency);
        void Add(ICurrency currency, string info);

        bool CanSpend(ICurrency currency);
        void Spend(ICurrency currency, string info);
    }
}
