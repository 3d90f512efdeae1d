/*
 * Declares the daily login service contract, an external gate that can block claims, and an
 * injectable clock the logic reads time from.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Fenradex.DailyLogin
{
    public interface IDailyLogin
    {
        void Init();

        bool IsNextRewardAvailable { get; }

        TimeSpan TimeToNextReward { get; }

        Task GiveReward();

        IList<DailyLoginItem> Items { get; }
    }

    public interface IDailyLoginActivator
    {
        bool IsActive { get; }
    }

    internal interface ITimeProvider
    {
        DateTime CurrentTime { get; }
    }
}
