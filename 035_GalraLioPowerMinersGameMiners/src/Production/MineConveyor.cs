/*
 * Moves idle coins out of a storage buffer at a rate set by the conveyor's level. StartProduction
 * runs a coroutine; each cycle it processes a per-cycle amount, then waits one cycle duration, and
 * both values come from game parameters for the current level. Tap processes one second of output,
 * scaled by the tap coefficient and a multiplier. Process caps each request at Storage and raises
 * CoinsProcessing with a reward and a callback. Storage is reduced only when a subscriber runs
 * that callback. Init must run before production or any rate query, because the parameters read
 * Mine.
 */
using System;
using System.Collections;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Towns.Logic.Bonuses;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using LanvoVel.Shared.Strange;
using UnityEngine;
using Amount = GalraLio.Shared.Utils.Amounts.Amount;

namespace GalraLio.PowerMiners.Game.Miners.Production
{
    public class MineConveyor
    {
        //–– Events
        public event Action<CurrencyReward, Action> CoinsProcessing;

        #region Injections Members

        [Inject] public ICoroutineProvider Coroutiner { get; set; }
        [Inject] public IGameParameterProvider GameParameterProvider { get; set; }
        [Inject] public ConveyorStorageAmountChanged ConveyorStorageAmountChanged { get; set; }
        [Inject] public ConveyorLevelUpgraded ConveyorLevelUpgraded { get; set; }
        [Inject] public CurrencyEarnedManually CurrencyEarnedManually { get; set; }

        #endregion
        //----------------------------------
        //		Fields
        //----------------------------------

        private bool isWorking;
        /// <summary>
        /// Generation counter that lets an older coroutine tell it has been superseded by a newer
        /// StartProduction.
        /// </summary>
        private int productionRun;

        //---------
        // Props
        //---------

        public double Storage { get; set; }

        //------------------------------
        //		Properties
        //------------------------------

        public ConveyorConfig Config => Mine.Config.Conveyor;
        public Mine Mine { get; private set; }
        public int MaxLevel => Config.MaxLevel;
        /// <summary>
        /// Level starts at 1 until Init sets the saved level.
        /// </summary>
        public int Level { get; private set; } = 1;

        public double ProductionPerSecond => ProductionPerSecondAtLevel(Level);

        public void StartProduction()
        {
            isWorking = true;
            // Calling StartProduction twice starts a second coroutine, but the first one sees a
            // changed productionRun and exits, so only one loop keeps producing.
            productionRun++;
            Coroutiner.StartCoroutine(ProductionRoutine());
        }

        public void StopProduction()
        {
            // This only clears the flag, so the running loop exits after its current wait ends.
            isWorking = false;
        }

        public double ProductionPerSecondAtLevel(int level)
        {
            double production = GameParameterProvider.GetCurrent<ConveyorProductionPerCycle>().For(Mine, level).Calculate();
            double cycleDuration = GameParameterProvider.GetCurrent<ConveyorCycleDuration>().For(level).Calculate();
            // A per-cycle output of 10 with a 2-second cycle gives 5 per second.
            return production / cycleDuration;
        }

        public void AddToStorage(double amount)
        {
            // The Storage setter itself raises no signal; only this method and the processing
            // callback dispatch ConveyorStorageAmountChanged.
            Storage += amount;
            ConveyorStorageAmountChanged.Dispatch(Storage);
        }

        public void Init(Mine mine, int level)
        {
            Mine = mine;
            Level = level;
        }

        public void Upgrade()
        {
            Level++;
            ConveyorLevelUpgraded.Dispatch(Level);
        }

        //-------------------------------
        //		Private Methods
        //-------------------------------

        private IEnumerator ProductionRoutine()
        {
            // The generation is captured once, so a later StartProduction ends this loop even when
            // isWorking is true again.
            int run = productionRun;
            while (isWorking && run == productionRun)
            {
                Process(GameParameterProvider.GetCurrent<ConveyorProductionPerCycle>().For(Mine, Level).Calculate());
                yield return new WaitForSeconds((float) GameParameterProvider.GetCurrent<ConveyorCycleDuration>()
                    .For(Level).Calculate());
            }
        }

        private Amount Process(double desiredAmount, double coefficient = 1)
        {
            try
            {
                if (Storage > 0)
                {
                    // A desired amount of 5 with a coefficient of 3 asks for 15; with Storage at
                    // 8, only 8 is offered.
                    double amount = Math.Min(desiredAmount * coefficient, Storage);
                    CoinsProcessing?.Invoke(
                        new CurrencyReward(CurrencyExt.Of<IdleCoins>(amount), nameof(MineConveyor)),
                        () =>
                        {
                            // The deduction happens when the handler invokes this callback, so
                            // coins are removed only after the reward has been handled.
                            Storage -= amount;
                            ConveyorStorageAmountChanged.Dispatch(Storage);
                        });
                    // The returned amount is what was offered, whether or not a handler ran the
                    // callback.
                    return amount;
                }
            }
            catch (Exception exception)
            {
                Debug.LogError(exception);
            }

            // Zero is returned when storage is empty, and also after any exception has been
            // logged.
            return 0;
        }

        public override string ToString()
        {
            // The hash code serves as an identity string for logs.
            return $"{GetHashCode()}";
        }

        public void Tap()
        {
            // A tap asks for one second of production scaled by both the config coefficient and
            // the current TapEarningsMultiplier.
            Amount amount = Process(ProductionPerSecond, Config.TapCoefficient * GameParameterProvider.GetCurrent<TapEarningsMultiplier>().Calculate());
            // The manual-earning signal fires only when something was actually offered, so taps on
            // an empty storage stay silent.
            if (amount > 0)
            {
                CurrencyEarnedManually.Dispatch(CurrencyExt.Of<IdleCoins>(amount));
            }
        }
    }
}
