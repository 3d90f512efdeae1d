/*
 * Data types for double income. One type holds the bonus state: the active flag, the start and end
 * times, and the parameter modifiers it holds. The other holds a per-mine record of start and end
 * times, keyed by mine index.
 */
using System;
using System.Collections.Generic;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    public class DoubleIncomeState
    {
        public bool IsActive { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
        public List<IGameParameterModifier> Modifiers { get; set; }

        /// <summary>
        /// Returns null when the bonus is inactive. Otherwise it is EndTime minus the current UTC
        /// time, so EndTime is compared as UTC. The result goes negative once EndTime passes while
        /// IsActive is still true.
        /// </summary>
        public TimeSpan? TimeLeft
        {
            get
            {
                if (!IsActive)
                {
                    return null;
                }

                return EndTime - DateTime.UtcNow;
            }
        }
    }

    public class DoubleIncomeMineData
    {
        public int MineIndex { get; set; }
        public DateTime StartTime { get; set; }
        public DateTime EndTime { get; set; }
    }
}
