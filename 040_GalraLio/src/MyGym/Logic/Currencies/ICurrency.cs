/*
 * Defines currency kinds and a currency as an amount tagged with its type.
 */
using GalraLio.Utils;

namespace GalraLio.MyGym.Logic.Currencies
{
    public enum CurrencyType
    {
        None,
        Gold,
        Gems,
        IdleCoins,
    }

    public interface ICurrency : IHasAmount
    {
        CurrencyType Type { get; }
    }
}
