/*
 * Holds town data read from configuration: general unlock levels and merge reward tables, each
 * town's price and buildings, and each building's bonus tables. A building's Bonuses dictionary
 * maps a level to the active-bonus parameters for that level. Its keys, in enumeration order,
 * define the building's stages, and a stage number indexes the passive anchor and step arrays.
 * Each active bonus is a clone of the building's Bonus descriptor with percents, multiplier and
 * duration replaced.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Towns {
    public class TownsGeneralConfig {
        public int UnlockLevel { get; set; }
        public int MapUnlockLevel { get; set; }
        public double[] MergeRewards { get; set; }
        public double[] FirstMergeRewards { get; set; }
        public double InitialTownReward { get; set; }

        /// <summary>
        /// The level is 1-based and clamped to the last entry. With 3 rewards, level 1 reads index
        /// 0 and level 7 reads index 2. A level below 1 gives a negative index, which throws.
        /// </summary>
        public Amount RewardForMerge(int level) {
            var i = Math.Min(level - 1, MergeRewards.Length - 1);
            return MergeRewards[i];
        }

        public Amount RewardForFirstMerge(int level) {
            var i = Math.Min(level - 1, FirstMergeRewards.Length - 1);
            return FirstMergeRewards[i];
        }
    }

    public class TownConfig {
        public int Index { get; set; }
        public ItemPriceConfig Price { get; set; }
        public BuildingConfig[] Buildings { get; set; }

        public void Validate() {
            foreach (var building in Buildings) {
                building.Validate();
            }
        }
    }

    public class BuildingConfig {
        public string Id { get; set; }
        public string Name { get; set; }

        public double[] PriceAnchorValues { get; set; }
        public float[] PriceCoefficients { get; set; }

        public Miners.Bonuses.BonusDescriptor Bonus { get; set; }

        public float[] PassiveBonusAnchorValues { get; set; }
        public float[] PassiveBonusSteps { get; set; }

        public Dictionary<int, ActiveBonusParams> Bonuses { get; set; }

        /// <summary>
        /// Returns the highest level key. Max throws if Bonuses is empty.
        /// </summary>
        public int MaxLevel => Bonuses.Keys.Max();

        public (int Level, Miners.Bonuses.BonusDescriptor Bonus, ItemPrice Price)
        GetCurrentActiveBonusAtStage(int stage) {
            // Takes the last key at or below the stage, which relies on ascending key order. With
            // keys 1, 5, 10 and stage 7, it returns level 5 and that level's gold price.
            var pair = Bonuses.LastOrDefault(pair => pair.Key <= stage);
            return (pair.Key, PrepareActiveBonus(pair.Value),
                new ItemPrice(CurrencyExt.Of<Gold>(pair.Value.GoldPrice)));
        }

        public (Miners.Bonuses.BonusDescriptor Bonus, ItemPrice Price) GetBonusAtLevel(int level) {
            // A level that is not exactly a key returns the default tuple, with both members null.
            if (!Bonuses.ContainsKey(level)) return default;
            var param = Bonuses[level];
            return (PrepareActiveBonus(param), new ItemPrice(CurrencyExt.Of<Gold>(param.GoldPrice)));
        }

        public void Validate() {
        }

        /// <summary>
        /// The stage number is 1-based into the passive arrays. At the stage's own level the anchor
        /// applies, and each level beyond it adds that stage's step. For example, anchor 10, step
        /// 2, stage level 5 and level 8 give 10 + 3*2 = 16 percent.
        /// </summary>
        public Miners.Bonuses.Bonus GetPassiveBonusAtStage(Miners.Parameters.IGameParameterProvider parameterProvider, 
            BuildingStage stage, int level) {
            var bonus = Bonus.Clone();
            var baseValue = PassiveBonusAnchorValues[stage.Stage - 1];
            if (level == stage.Level) {
                bonus.Percents = baseValue;
                return bonus.PrepareBonus(parameterProvider);
            } else {
                bonus.Percents = baseValue + (level - stage.Level) * PassiveBonusSteps[stage.Stage - 1];
                return bonus.PrepareBonus(parameterProvider);
            }
        }

        /// <summary>
        /// Returns the first key above level in enumeration order, so keys must be ascending; -1
        /// marks that no further bonus exists.
        /// </summary>
        public (int Level, Miners.Bonuses.BonusDescriptor Bonus) GetNextActiveBonusAfter(int level) {
            foreach (var pair in Bonuses) {
                if (pair.Key > level) return (pair.Key, PrepareActiveBonus(pair.Value));
            }

            return (-1, default);
        }

        /// <summary>
        /// The bonus kind and any other fields come from the building's descriptor. Only percents,
        /// multiplier and duration vary per level.
        /// </summary>
        private Miners.Bonuses.BonusDescriptor PrepareActiveBonus(ActiveBonusParams param) {
            var bonus = Bonus.Clone();
            bonus.Percents = param.Percents;
            bonus.Multiplier = param.Multiplier;
            bonus.Duration = param.Duration;
            return bonus;
        }

        /// <summary>
        /// Numbers the level keys in enumeration order. Keys 1, 5, 10 become stages 1, 2, 3, each
        /// keeping its level.
        /// </summary>
        public List<BuildingStage> GetStages() {
            return Bonuses.Keys.Select((level, index) => {
                return new BuildingStage() {
                    Stage = index + 1,
                    Level = level,
                };
            }).ToList();
        }
    }

    /// <summary>
    /// Per-level values for an active bonus, together with the gold amount used as its shop price.
    /// </summary>
    public class ActiveBonusParams {
        public float Percents { get; set; }
        public float Multiplier { get; set; }
        public Miners.Bonuses.DurationConfig Duration { get; set; }
        public double GoldPrice { get; set; }
    }
}
