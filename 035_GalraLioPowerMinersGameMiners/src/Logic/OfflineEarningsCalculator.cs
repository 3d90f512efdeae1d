/*
 * Computes and hands out what the current mine earned while the player was away. OnSwitchToOffline
 * stores the current mine's visit time. TryGiveOfflineEarnings measures from that time, capped at
 * MaxLimitHours, and splits the span at game parameter change points. Each slice is priced from
 * the highest-level miner's rate at its midpoint, divided by a time-based divider. The caller's
 * second total refills conveyor storage, and the first is either added to the wallet silently or
 * shown in a window whose closing completes the task.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using Fenradex.Core.Time;
using JetBrains.Annotations;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Utils;
using UnityEngine;
using Amount = GalraLio.Shared.Utils.Amounts.Amount;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    public class OfflineEarningsCalculator : IOfflineEarningsCalculator
    {
        [Inject]
        [UsedImplicitly]
        public UiBuilder UiBuilder { get; set; }

        [Inject]
        [UsedImplicitly]
        public MiningConfig Config { get; set; }

        [Inject]
        [UsedImplicitly]
        public IDateTime DateTime { get; set; }

        [Inject]
        [UsedImplicitly]
        public IMineVisitTimeChecker MineVisitTimeChecker { get; set; }

        [Inject]
        [UsedImplicitly]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        [UsedImplicitly]
        public IWallet Wallet { get; set; }

        [Inject]
        [UsedImplicitly]
        public IGameParameterProvider ParameterProvider { get; set; }

        [Inject]
        [UsedImplicitly]
        public IParametersScopeProvider ScopeProvider { get; set; }

        /// <summary>
        /// Returns null when the mine has no recorded visit. Otherwise it returns the capped and
        /// the real elapsed time: 30 hours away with a 12 hour limit gives (12 h, 30 h).
        /// </summary>
        private (TimeSpan limited, TimeSpan real)? CalculateOfflineTime(Mine mine)
        {
            DateTime? mineLastVisitTime = MineVisitTimeChecker.GetMineLastVisitTime(mine);
            if (mineLastVisitTime == null) return null;
            TimeSpan pastTimeSinceMineVisit = DateTime.UtcNow - mineLastVisitTime.Value;
            TimeSpan offlineTime = pastTimeSinceMineVisit;
            if (pastTimeSinceMineVisit.TotalHours > Config.OfflineEarnings.MaxLimitHours)
            {
                offlineTime = TimeSpan.FromHours(Config.OfflineEarnings.MaxLimitHours);
            }

            return (offlineTime, pastTimeSinceMineVisit);
        }

        public void OnSwitchToOffline()
        {
            // This timestamp is what CalculateOfflineTime later measures from for this mine.
            MineVisitTimeChecker.RegisterMineVisitTime(MinesManager.GetCurrentMine(), DateTime.UtcNow);
        }

        /// <summary>
        /// Returns true only after the earnings window closes. Every other path returns false right
        /// away.
        /// </summary>
        public async Task<bool> TryGiveOfflineEarnings()
        {
            var offline = CalculateOfflineTime(MinesManager.GetCurrentMine());
            if (offline == null)
            {
                return false;
            }

            var (offlineTimeLimited, realOfflineTime) = offline.Value;
            var config = Config.OfflineEarnings;
            var mine = MinesManager.GetCurrentMine();
            // On the first mine, nothing is given while MergedMaximum is below MinimumMinerLevel.
            // The visit time is not updated, so the capped time is measured again on the next
            // attempt.
            if (mine.IsFirst() && mine.MergedMaximum < config.MinimumMinerLevel)
            {
                return false;
            }

            // With Occupied at 0, only stored conveyor output is paid, and no window is shown.
            if (mine.MiningZone.Occupied == 0)
            {
                CalculateOfflineConveyor(mine.Conveyor, offlineTimeLimited);
                return false;
            }
            
            var (currencyEarned, mineToConveyorAmount) =
                CalculateOfflineEarningsFor(mine, offlineTimeLimited);
            
            var conveyor = mine.Conveyor;
            // The second total started from the current storage, so subtracting storage adds only
            // the new slice amounts. Storage 50 plus slices worth 30 gives a total of 80, so 30 is
            // added.
            conveyor.AddToStorage(mineToConveyorAmount - (Amount) conveyor.Storage);

            // Compares the capped time. Absences under MinimumOfflineTimeSec pay silently, and
            // longer ones show the window instead.
            if (offlineTimeLimited.TotalSeconds < config.MinimumOfflineTimeSec)
            {
                Wallet.Add(currencyEarned.Of<IdleCoins>(), "offlineEarnings.silent");
                return false;
            }
            else
            {
                // The task completes only when the window's Closed event fires, so the await lasts
                // as long as the window stays open.
                var tcs = new TaskCompletionSource<bool>();
                ShowOrRefreshWindow(new OfflineEarningsWindowOptions
                {
                    Earned = currencyEarned.Of<IdleCoins>(),
                    OfflineTime = realOfflineTime,
                    ExtraProductivity = ParameterProvider.GetCurrent<OfflineEarningsModifiableParameter>().CalculateExtraProductivity()
                }).Closed += () =>
                {
                    tcs.SetResult(true);
                };
                return await tcs.Task;
            }
        }

        /// <summary>
        /// Preview for any mine that pays nothing and leaves storage alone. It returns 0 when no
        /// visit is recorded, and it skips the first-mine level gate and the occupancy check.
        /// </summary>
        public Amount CalculateOfflineEarningsFor(Mine mine)
        {
            var offline = CalculateOfflineTime(mine);
            if (offline == null)
            {
                return 0;
            }

            var (offlineTimeLimited, _) = offline.Value;
            var (currencyEarned, _) =
                CalculateOfflineEarningsFor(mine, offlineTimeLimited);
            return currencyEarned;
        }

        private void CalculateOfflineConveyor(MineConveyor conveyor, TimeSpan timeOffline)
        {
            var storage = conveyor.Storage;
            var timeOfflineSeconds = timeOffline.TotalSeconds;
            var productionPerSecond = conveyor.ProductionPerSecond;

            // Pays rate times seconds, capped by what is stored. An hour at 0.5 per second is
            // 1800, but with 1000 stored it pays 1000 and storage drops to 0. No divider or change
            // points apply here.
            var earned = Math.Min(timeOfflineSeconds * productionPerSecond, storage);
            conveyor.AddToStorage(-earned);
            Wallet.Add(earned.Of<IdleCoins>(), "offlineEarnings");
        }

        private (Amount currencyEarned, Amount mineToConveyorAmount) CalculateOfflineEarningsFor(
            Mine mine,
            TimeSpan timeOffline)
        {
            // No working miner, or zero offline time, returns zeros for both amounts.
            if (!mine.Miners.Any(m => m.IsWorking) || timeOffline.TotalSeconds.Equals(0))
            {
                return (0, 0);
            }

            // The whole mine is priced from the single highest-level miner.
            var maxMiner = mine.Miners.MaxBy(m => m.Level);
            // Linear ramp from MinEarningDivider to MaxEarningDivider as hours go from
            // MinDividerHours to MaxDividerHours, clamped outside that range. With min 2, max 6
            // and hours 2 to 10, 6 hours gives 2 + 4 × 4 / 8 = 4.
            double GetDivider()
            {
                var cfg = Config.OfflineEarnings;
                var from = cfg.MinDividerHours;
                var to = cfg.MaxDividerHours;
                var earningCoefMin = cfg.MinEarningDivider;
                var earningCoefMax = cfg.MaxEarningDivider;

                var timeInHours = timeOffline.TotalHours;
                if (timeInHours > to)
                {
                    return earningCoefMax;
                }

                if (timeInHours < from)
                {
                    return earningCoefMin;
                }

                return earningCoefMin + ((earningCoefMax - earningCoefMin) * (timeInHours - from) / (to - from));
            }

            var dividerCoef = GetDivider();
            var now = DateTime.UtcNow;
            // Change points split the offline window wherever parameters change. Each adjacent
            // pair forms one slice, so fewer than two points yield no slices and zero earned.
            var changePoints = ParameterProvider.GetChangePoints(
                now - timeOffline,
                now
            ).ToList();

            Amount totalCurrencyEarned = 0;
            Amount totalMineToConveyorAmount = mine.Conveyor.Storage;

            for (int i = 0; i < changePoints.Count - 1; i++)
            {
                DateTime date1 = changePoints[i];
                DateTime date2 = changePoints[i + 1];

                var (currencyEarned, minedAmount) = CalculateOfflineEarningsInPeriod(maxMiner, mine, dividerCoef, date1,
                    date2);

                totalCurrencyEarned += currencyEarned;
                totalMineToConveyorAmount += minedAmount;
            }

            return (totalCurrencyEarned, totalMineToConveyorAmount);
        }

        private (Amount currencyEarned, Amount mineToConveyorAmount) CalculateOfflineEarningsInPeriod(Miner miner,
            Mine mine, double divider, DateTime from, DateTime to)
        {
            var modifierProvider = ParameterProvider;
            // Parameters are read once at the slice midpoint and applied to the whole slice, so a
            // slice from 10:00 to 12:00 is priced with the values at 11:00.
            var median = from + TimeSpan.FromSeconds((to - from).TotalSeconds / 2);
            double minerMinedPerSecond = modifierProvider
                .GetAt<MinerProductionPerSecond>(median, ScopeProvider.GetScopeFor(mine))
                .For(miner)
                .Calculate();
            var multiplier = modifierProvider
                .GetAt<OfflineEarningsModifiableParameter>(median, GameParametersScope.Global)
                .Calculate();

            // Per-minute rates for the miner and the conveyor, both scaled by the global offline
            // multiplier.
            var maxMinerPerMinuteMine = minerMinedPerSecond * 60.0 * multiplier;
            var conveyorProductionPerSecond = modifierProvider
                .GetAt<ConveyorProductionPerSecond>(
                    median,
                    ScopeProvider.GetScopeFor(mine)
                )
                .For(mine)
                .Calculate();
            var maxMinerPerMinuteConveyor = conveyorProductionPerSecond * 60.0 * multiplier;
            var timeOffline = to - from;

            // The mined amount is rate times minutes over the divider, and the conveyor share is
            // capped by that amount. Mine 10/min, conveyor 4/min, 60 minutes and divider 2 give
            // 300 mined, min(120, 300) = 120 for the conveyor and 180 left over.
            var currencyEarnedWithoutMineLimits = maxMinerPerMinuteMine * timeOffline.TotalMinutes / divider;
            var mineToConveyorAmount =
                Math.Min(maxMinerPerMinuteConveyor * timeOffline.TotalMinutes / divider,
                    currencyEarnedWithoutMineLimits);
            var currencyEarned = currencyEarnedWithoutMineLimits - mineToConveyorAmount;
            return (mineToConveyorAmount, currencyEarned);
        }

        private Window ShowOrRefreshWindow(OfflineEarningsWindowOptions opts)
        {
            // Reuses an offline earnings window already in the scene by refreshing its options,
            // otherwise creates one. Either way, the caller subscribes to Closed on the returned
            // window.
            var existingWindow = GameObject.FindObjectOfType<OfflineEarningsWindow>();
            if (existingWindow == null)
            {
                return UiBuilder.CreateWindowWithOptions<OfflineEarningsWindow>(opts);
            }
            else
            {
                existingWindow.Refresh(opts);
                return existingWindow;
            }
        }
    }
}
