/*
 * Pairs a bonus descriptor with its relative weight for random selection.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    using Bonuses;

    public class WeightedBonus
    {
        public int Weight { get; set; }

        public BonusDescriptor Bonus { get; set; }
    }
}
