/*
 * Settings for in-game bonuses: the weighted bonus list, the merge level needed to start offers,
 * the offer delay range in seconds, and the gem price.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    using System.Collections.Generic;

    public class BonusesConfig
    {
        public List<WeightedBonus> Bonuses { get; set; }

        public int MinMinerLevelToStart { get; set; }

        public int PeriodInSecMin { get; set; }

        public int PeriodInSecMax { get; set; }

        public int GemsPrice { get; set; }
    }
}
