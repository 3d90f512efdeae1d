/*
 * Shared display data for a daily login reward: Length is how many slots it takes in a window
 * line, plus icon, description, background and animation ids.
 */
using Fenradex.DailyLogin.Domain;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    public abstract class BaseDailyLoginReward : DailyLoginReward
    {
        public int Length
        {
            get;
            set;
        }

        public abstract string IconId
        {
            get;
        }

        public abstract string Description
        {
            get;
        }

        public string BackgroundId
        {
            get;
            set;
        }

        public string AnimationId
        {
            get;
            set;
        }
    }
}
