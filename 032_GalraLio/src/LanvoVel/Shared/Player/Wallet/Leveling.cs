/*
 * Maps experience totals to levels using a list of LevelData, where each index is a level and
 * ExpNeeded is its threshold, expected in ascending order. Init must supply the list before any
 * lookup. Experience uses these lookups to report its level and to cap gains.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using UnityEngine;

namespace LanvoVel.Shared.Player.Wallet {
    public class LevelData {
        public LevelData(int expNeeded, int coinsReward) {
            ExpNeeded = expNeeded;
            CoinsReward = coinsReward;
        }

        public int ExpNeeded { get; set; }
        public int CoinsReward { get; set; }
    }


    [Implements]
    public class Leveling {
        public List<LevelData> Data { get; private set; }


        public void Init(List<LevelData> levelData) {
            Data = levelData;
        }


        public int GetLevelForExp(int exp) {
            for (int i = 0; i < Data.Count; ++i) {
                // Index i matches when exp lies in [Data[i].ExpNeeded, Data[i+1].ExpNeeded), and
                // the last entry has no upper bound; with thresholds 0, 100, 250, exp 100 gives 1.
                if (Data[i].ExpNeeded <= exp && (i + 1 == Data.Count || Data[i + 1].ExpNeeded > exp)) {
                    return i;
                }
            }
            // Reached only when no range holds, such as exp below the first threshold.
            return 1;
        }


        public int FloorExp(int exp) {
            // Last and First throw InvalidOperationException when no threshold meets the
            // condition.
            return Data.Last(data => data.ExpNeeded <= exp).ExpNeeded;
        }


        public int CeilExp(int exp) {
            return Data.First(data => data.ExpNeeded > exp).ExpNeeded;
        }


        public bool IsLevelUp(int expOld, int expNew) {
            return GetLevelForExp(expOld) < GetLevelForExp(expNew);
        }

    }
}
