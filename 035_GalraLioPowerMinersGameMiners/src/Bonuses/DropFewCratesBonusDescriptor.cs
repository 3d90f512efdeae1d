using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Miners.Views.Game;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    [JsonObject]
    public class DropFewCratesBonusDescriptor : BonusDescriptor<DropFewCratesBonusDescriptor> {
        [JsonProperty]
        public Dictionary<int, int> MinerLevels { get; set; }
        
        protected override Bonus PrepareBonusInternal() {
            return new DropFewCratesBonus(this);
        }
    }

    /// <summary>
    /// Drops several gold crates at once, the level picked from the current mine's merged maximum.
    /// </summary>
    public class DropFewCratesBonus : InstantBonus {
        private readonly int levelToDrop;
        private readonly int amount;
        private readonly Dictionary<int, int> minerLevels;

        [Inject]
        public IMinesManager MinesManager { get; set; }
        
        [Inject]
        public MinerReceived MinerReceived { private get; set; }

        public override BonusType Type => BonusType.DropFewCrates;

        public DropFewCratesBonus(DropFewCratesBonusDescriptor descriptor) : base(descriptor) {
            minerLevels = descriptor.MinerLevels;
            amount = (int) descriptor.Amount;
        }

        protected override async void PerformAction() {
            const float cratesPeriod = 0.25f;
            
            var currentMine = MinesManager.GetCurrentMine();
            var mergedMax = MinesManager.GetCurrentMine().MergedMaximum;
            // The merged maximum is clamped to the lowest and highest keys and rounded down to the
            // nearest key, so the lookup below always finds a key; an empty map throws here.
            var availableDrops = minerLevels.Keys.OrderBy(i => i).ToList();
            var minerLevelToDrop = availableDrops.Last(k => k <= Mathf.Clamp(mergedMax, availableDrops.First(), availableDrops[availableDrops.Count - 1]));
            
            await 1; //wait until balloon bonus proposition window actually closes (this usually is launched from balloon window)
            for (var i = 0; i < amount; i++) {
                var level = minerLevels[minerLevelToDrop];
                currentMine.DropCrate(new Miner(level), CrateType.Gold, CrateOrigin.Balloon, addToQueue: true);
                MinerReceived.Dispatch(level, "adWatchedBalloon", null);
                // The wait grows with each crate, so gaps are 0.25, 0.5, 0.75 seconds and so on.
                await ((i + 1) * cratesPeriod);
            }
        }
    }
}
