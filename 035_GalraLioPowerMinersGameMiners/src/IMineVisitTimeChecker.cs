/*
 * Contract to record and read a mine's last visit time, which may be null.
 */
using System;

namespace GalraLio.PowerMiners.Game.Miners
{
    public interface IMineVisitTimeChecker
    {
        void RegisterMineVisitTime(Mine mine, DateTime time);
        DateTime? GetMineLastVisitTime(Mine mine);
    }
}
