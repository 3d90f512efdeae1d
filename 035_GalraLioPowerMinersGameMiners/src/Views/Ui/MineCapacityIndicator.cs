/*
 * Shows the current mine's mining-zone occupancy as "occupied/capacity" text. It re-renders
 * whenever the game starts, the mine switches, a miner starts or stops working, or the mine level
 * is upgraded. Each listener discards the signal's argument and calls the same Refresh, which
 * reads fresh values from the current mine.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Production;
using TMPro;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class MineCapacityIndicator : View {
        [Inject]
        public IMinesManager MineManager { get; set; }
        [Inject]
        public GameStarted GameStarted { get; set; }
        [Inject]
        public MineSwitched MineSwitched { get; set; }
        [Inject]
        public MinerStartedToWork MinerStartedToWork { get; set; }
        [Inject] 
        public MinerStoppedWorking MinerStoppedWorking { get; set; }
        [Inject]
        public MineLevelUpgraded MineLevelUpgraded { get; set; }

        [UnityEngine.SerializeField]
        [EditorAssigned]
        private TMP_Text value;


        protected override void Start() {
            base.Start();
            
            GameStarted.AddListener(Refresh);
            MineSwitched.AddListener(mine => Refresh());
            MinerStartedToWork.AddListener(miner => Refresh());
            MinerStoppedWorking.AddListener(miner => Refresh());
            MineLevelUpgraded.AddListener(level => Refresh());
        }


        private void Refresh() {
            // Unity's overloaded bool check is false once the component is destroyed; the
            // listeners added in Start are never removed, so this guard keeps later signals from
            // writing to a destroyed text field.
            if (!this) {
                return;
            }


            Mine mine = MineManager.GetCurrentMine();
            int capacity = mine.MiningZone.Capacity;
            int occupied = mine.MiningZone.Occupied;

            // For example, 3 of 5 slots taken renders "3/5".
            value.text = $"{occupied}/{capacity}";
        }
    }
}
