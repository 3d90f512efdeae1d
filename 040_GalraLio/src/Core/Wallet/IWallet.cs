/*
 * Wallet contract for looking up accounts and balances by currency type, adding currency, and
 * checking or performing spending.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.Core.Wallet {
	public interface IWallet {
		Account GetAccount(CurrencyType currencyType);
		Amount GetAmountOf(CurrencyType type);
		void Add(ICurrency currency, string info);
		bool CanSpend(ICurrency currency);
		void Spend(ICurrency currency, string info);
	}
}
