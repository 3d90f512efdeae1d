/*
 * Displays the current mine's income per second as the sum of two parts. The static part is the
 * mining zone's production capped by the conveyor's throughput. It is recalculated on a mine
 * switch and, after game start, whenever miners start or stop, the conveyor is upgraded, a bonus
 * changes or game parameters change. The dynamic part comes from manual earnings: each one is
 * timestamped into a list, and a coroutine running every 0.2 seconds keeps only the last second's
 * entries and sums them. Both paths end in RefreshValue, which writes the combined figure.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Core.Shop;
using GalraLio.Core.Wallet;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Miners.Production;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;
using TMPro;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class ProductionIndicator : View {
        [EditorAssigned]
        [SerializeField]
        private TMP_Text value;
        
        /// <summary>
        /// Each entry pairs a UTC time with an earned amount; the coroutine drops entries older
        /// than one second.
        /// </summary>
        private List<(DateTime, Amount)> manualEarnings = new List<(DateTime, Amount)>();
        private Amount dynamicIncome = 0;
        private Amount staticIncome = 0;

        [Inject]
        public IMinesManager MinesManager { get; set; }
        [Inject]
        public Fenradex.Game.Flow.GameStartedAwaiter GameStarted { get; set; }
        [Inject]
        public MineSwitched MineSwitched { get; set; }
        [Inject]
        public MinerStartedToWork MinerStartedToWork { get; set; }
        [Inject]
        public MinerStoppedWorking MinerStoppedWorking { get; set; }
        [Inject]
        public BonusActivated BonusActivated { get; set; }
        [Inject]
        public BonusDeactivated BonusDeactivated { get; set; }
        [Inject]
        public ConveyorLevelUpgraded ConveyorLevelUpgraded { get; set; }
        [Inject]
        public CurrencyEarnedManually CurrencyEarnedManually { get; set; }
        [Inject]
        public GameParametersChanged GameParametersChanged { get; set; }


        protected override void Start() {
            base.Start();
            
            MineSwitched.AddListener(OnMineSwitched);
            // The coroutine starts before the game has started, so until Recalculate runs only
            // manual earnings contribute and staticIncome stays at zero.
            StartCoroutine(RecalculateDynamicPart());

            GameStarted.OnGameStarted(() => {
                MinerStartedToWork.AddListener(OnProductionChanged);
                MinerStoppedWorking.AddListener(OnProductionChanged);
                ConveyorLevelUpgraded.AddListener(OnConveyorUpgraded);
                BonusActivated.AddListener(OnBonusChanged);
                BonusDeactivated.AddListener(OnBonusChanged);
                GameParametersChanged.AddListener(OnParametersChanged);
                CurrencyEarnedManually.AddListener(OnCurrencyEarnedManually);
                
                Recalculate();
            });
        }


        private void OnParametersChanged(IGameParameterModifier obj) {
            Recalculate();
        }


        protected override void OnDestroy() {
            base.OnDestroy();
            
            MinerStartedToWork?.RemoveListener(OnProductionChanged);
            MinerStoppedWorking?.RemoveListener(OnProductionChanged);
            ConveyorLevelUpgraded?.RemoveListener(OnConveyorUpgraded);
            MineSwitched?.RemoveListener(OnMineSwitched);
            BonusActivated?.RemoveListener(OnBonusChanged);
            BonusDeactivated?.RemoveListener(OnBonusChanged);
            CurrencyEarnedManually?.RemoveListener(OnCurrencyEarnedManually);
            GameParametersChanged?.RemoveListener(OnParametersChanged);
        }


        private void OnMineSwitched(Mine mine) {
            Recalculate();
            MineSwitched?.RemoveListener(OnMineSwitched);
        }
        
        
        private IEnumerator RecalculateDynamicPart() {
            // Unity's bool check on this ends the loop once the component is destroyed, and the
            // play-mode check ends it outside play.
            while (this && Application.isPlaying) {
                // Keeps a one-second sliding window: with earnings of 5 made 0.3 s ago and 3 made
                // 1.4 s ago, only the 5 survives.
                manualEarnings = manualEarnings
                                .Where(tuple => tuple.Item1 >= DateTime.UtcNow - TimeSpan.FromSeconds(1))
                                .ToList();

                // Amounts are summed as doubles and cast back; with the entries above,
                // dynamicIncome becomes 5.
                dynamicIncome = (Amount) manualEarnings.Sum(tuple => (double) tuple.Item2);
                RefreshValue();
                
                // Refreshes five times per second, so an expired earning leaves the display within
                // about 0.2 seconds.
                yield return new WaitForSeconds(0.2f);
            }
        }
        
        
        private void OnCurrencyEarnedManually(ICurrency income) {
            manualEarnings.Add((DateTime.UtcNow, income.Amount));
        }


        private void OnBonusChanged(Bonus bonus, GameParametersScope scope) {
            Recalculate();
        }
        
        
        private void OnConveyorUpgraded(int level) {
            Recalculate();
        }


        private void OnProductionChanged(Miner miner) {
            Recalculate();
        }

        
        private void Recalculate() {
            Mine mine = MinesManager.GetCurrentMine();
            Amount currentProduction = mine.MiningZone.CalculateCurrentProduction();
            double conveyorPower = mine.Conveyor.ProductionPerSecond;
            
            // Production beyond what the conveyor carries does not count: production 12 with
            // conveyor 10 gives 10, and production 4 with conveyor 6 gives 4.
            staticIncome = (Amount) Math.Min((double) currentProduction, conveyorPower);
            RefreshValue();
        }


        private void RefreshValue() {
            Amount totalIncome = staticIncome + dynamicIncome;
            // Any total that is not above zero, including the initial state, shows "--/s" instead
            // of a number.
            value.SetText((totalIncome > 0 ? totalIncome.ToString() : "--") + "/s");
        }
    }
}
