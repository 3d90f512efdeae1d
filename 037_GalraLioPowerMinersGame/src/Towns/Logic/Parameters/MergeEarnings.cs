/*
 * Game parameter for the reward of a merge at a given level; For sets the level and the
 * first-merge flag, and PrepareDefault reads the first-merge or the regular reward for that level
 * from TownsConfig.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Parameters
{
    public class MergeEarnings : ModifiableGameParameter<MergeEarnings>
    {
        private int level;
        private bool firstMerge;

        /// <summary>
        /// Changes this same instance and returns it for chaining.
        /// </summary>
        public MergeEarnings For(int level, bool firstMerge)
        {
            this.level = level;
            this.firstMerge = firstMerge;
            return this;
        }
        
        protected override void PrepareDefault()
        {
            if (firstMerge)
                Value = Fetch<TownsConfig>().General.RewardForFirstMerge(level);
            else
                Value = Fetch<TownsConfig>().General.RewardForMerge(level);
        }
    }
}
