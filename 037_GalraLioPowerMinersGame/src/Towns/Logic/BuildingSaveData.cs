/*
 * Saved state of one building: its level, the active bonus start time and the pending purchase
 * flag.
 */
using System;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class BuildingSaveData
    {
        public string Id { get; set; }

        public int Level { get; set; }
        public DateTime? ActiveBonusStartTime { get; set; }

        public bool ActiveBonusPending { get; set; }
    }
}
