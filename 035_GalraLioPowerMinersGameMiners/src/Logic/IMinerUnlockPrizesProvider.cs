/*
 * Contract listing unlock prizes by level and mine id, with registrable providers mapping an int
 * to a currency.
 */
using System;
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    public interface IMinerUnlockPrizesProvider
    {
        List<ICurrency> GetPrizesForUnlock(int level, int mineId);
        void RegisterPrizeProvider(Func<int, ICurrency> provider);
    }
}
