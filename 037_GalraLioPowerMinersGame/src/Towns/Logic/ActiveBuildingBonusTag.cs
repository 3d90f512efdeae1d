/*
 * Bonus tag named "Active.Building", added to each bonus the building shop item prepares.
 */
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class ActiveBuildingBonusTag : BonusTag
    {
        public ActiveBuildingBonusTag() : base("Active.Building")
        {
        }
    }
}
