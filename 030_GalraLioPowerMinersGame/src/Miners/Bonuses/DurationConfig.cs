/*
 * Holds a bonus duration in seconds, read by BonusTimeLimit.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    public class DurationConfig
    {
        public double DurationSeconds { get; set; }
    }
}
