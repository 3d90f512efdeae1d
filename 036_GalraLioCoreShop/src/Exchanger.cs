/*
 * Defines currency converters. The generic form answers CanExchange by checking the source's
 * runtime type and comparing the Type of a newly created target currency with the requested one.
 */
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Shop
{
    public abstract class Exchanger
    {
        public abstract bool CanExchange(ICurrency from, CurrencyType to);
        public abstract ICurrency Exchange(ICurrency from);
    }

    public abstract class Exchanger<TFrom, TTo> : Exchanger where TFrom : Currency<TFrom>, new() where TTo : Currency<TTo>, new()
    {
        public override bool CanExchange(ICurrency from, CurrencyType to)
        {
            return from is TFrom && new TTo().Type == to;
        }
    }
}
