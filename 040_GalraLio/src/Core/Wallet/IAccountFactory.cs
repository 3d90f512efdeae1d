/*
 * Creates accounts either from saved data or from a currency type and a starting balance.
 */
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Wallet {
	public interface IAccountFactory {
		
		Account Create(AccountSaveModel saveModel);

		Account Create(CurrencyType type, int amount);
	}
}
