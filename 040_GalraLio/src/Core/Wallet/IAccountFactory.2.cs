/*
 * Builds accounts either from a save model or from a currency and amount.
 */
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Wallet
{
    public interface IAccountFactory
    {
        Account Create(AccountSaveModel saveModel);
        Account Create(CurrencyType currency, int amount);
    }
}
