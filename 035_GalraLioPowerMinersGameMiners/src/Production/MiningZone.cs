/*
 * Holds the miners that are working in one mine, together with the zone's level and capacity.
 * Sending a miner to work or returning it updates the list, notifies the miner and dispatches the
 * matching signal. Current production is the sum over the working miners. A tap turns that
 * production into a one-off amount.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using strange.extensions.signal.impl;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Towns.Logic.Bonuses;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class MiningZone
    {
        /// <summary>
        /// Only TrySendToWork and ReturnFromWork maintain this list, and Occupied is its count.
        /// </summary>
        public List<Miner> Miners { get; } = new List<Miner>();

        [Inject]
        public MinerStartedToWork MinerStartedToWork { get; set; }

        [Inject]
        public MinerStoppedWorking MinerStoppedWorking { get; set; }

        [Inject]
        public IGameParameterProvider GameParameterProvider { get; set; }

        [Inject]
        public MineLevelUpgraded MineLevelUpgraded { get; set; }
        
        [Inject]
        public CurrencyEarnedManually CurrencyEarnedManually { get; set; }

        public Mine Mine { get; private set; }
        
        /// <summary>
        /// Capacity is not set by Init; it stays 0 until UpdateCapacity runs, and until then
        /// TrySendToWork rejects every miner.
        /// </summary>
        public int Capacity { get; private set; }
        public int Occupied => Miners.Count;
        public int Level { get; private set; }
        public int MaxLevel => Mine.Config.MaxLevel;

        public Amount CalculateCurrentProduction()
        {
            return Miners.Sum(miner => miner.CurrentProductionPerSecond());
        }

        public bool TrySendToWork(Miner miner, Animated animated)
        {
            if (Occupied == Capacity)
            {
                return false;
            }

            // The miner is listed before StartToWork runs and before the signal is dispatched, so
            // listeners see the updated list.
            Miners.Add(miner);
            miner.StartToWork(animated);
            MinerStartedToWork.Dispatch(miner);

            return true;
        }

        public void ReturnFromWork(Miner miner)
        {
            Miners.Remove(miner);
            miner.StopWorking();
            MinerStoppedWorking.Dispatch(miner);
        }

        public void Init(Mine mine, int mineLevel)
        {
            Mine = mine;
            Level = mineLevel;
        }

        public void Upgrade()
        {
            // Level rises before UpdateCapacity, so capacity is computed from the upgraded zone,
            // and the signal carries the new level.
            Level++;
            UpdateCapacity();
            
            MineLevelUpgraded.Dispatch(Level);
        }

        public void UpdateCapacity()
        {
            Capacity = Mine.Config.GetCapacityOf(this);
        }

        public Amount Tap()
        {
            // The tap amount is current production × the config's tap coefficient × the current
            // tap earnings multiplier.
            double result = (double) CalculateCurrentProduction() * Mine.Config.TapCoefficient *
                         GameParameterProvider.GetCurrent<TapEarningsMultiplier>().Calculate();

            // Results below int.MaxValue − 1 round up, so 12.3 becomes 13. Larger results are
            // returned without rounding.
            return result < int.MaxValue - 1
                ? Math.Ceiling(result)
                : result;
        }
    }

    public class MinerStartedToWork : Signal<Miner>
    {
    }

    public class MinerStoppedWorking : Signal<Miner>
    {
    }

    public class CurrencyEarnedManually : Signal<ICurrency>
    {
    }
}
