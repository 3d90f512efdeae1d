/*
 * Keeps gameplay statistics in one save object. After injection, tap and merge listeners increment
 * its counters in place, and the public getters read the same object. Serialize hands back that
 * live object and Deserialize replaces it.
 */
using System;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using GalraLio.Shared.Data;

namespace GalraLio.PowerMiners.Statistics.Logic
{
    public class GameStatisticsWorker : SaveableComponent<GameStatisticsData>, IGameStatistics
    {
        [Inject] public MinersMerging MinersMerging { get; set; }
        [Inject] public Tapped Tapped { get; set; }
        
        public int TotalMineTaps => data.TotalMineTaps;
        public int TotalConveyorTaps => data.TotalConveyorTaps;
        public int TotalMerges => data.TotalMerges;
        /// <summary>
        /// Wall-clock time since InstallTime, including time the game was closed; a save created
        /// three days ago gives about three days.
        /// </summary>
        public TimeSpan TotalSpentTime => DateTime.UtcNow - data.InstallTime;
        /// <summary>
        /// Null until Deserialize assigns it; the handlers and getters all work on this one object.
        /// </summary>
        private GameStatisticsData data;
        
        [PostConstruct]
        public void PostConstruct()
        {
            MinersMerging.AddListener(OnMinersMerged);
            Tapped.AddListener(OnTapped);
        }

        private void OnTapped(TapType type)
        {
            // Tap types other than Mine and Conveyor fall through without counting.
            switch (type)
            {
                case TapType.Mine:
                    data.TotalMineTaps++;
                    break;
                case TapType.Conveyor:
                    data.TotalConveyorTaps++;
                    break;
            }
        }

        /// <summary>
        /// Each merge adds one, whichever miners took part.
        /// </summary>
        private void OnMinersMerged(Miner arg1, Miner arg2)
        {
            data.TotalMerges++;
        }
        
        protected override GameStatisticsData PrepareInitialSave()
        {
            return new GameStatisticsData { InstallTime = DateTime.UtcNow };
        }
        
        /// <summary>
        /// Returns the live reference, so later taps still change the returned object.
        /// </summary>
        public override GameStatisticsData Serialize()
        {
            return data;
        }

        /// <summary>
        /// Always returns true, adopting the given save as the object that later events update.
        /// </summary>
        public override bool Deserialize(GameStatisticsData save, DateTime lastSaveTime)
        {
            data = save;
            return true;
        }
    }
}
