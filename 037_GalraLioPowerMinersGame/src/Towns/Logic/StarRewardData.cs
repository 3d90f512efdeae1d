/*
 * Data form of a star reward that keeps only its amount, as a double.
 */
using GalraLio.MyGym.Logic.Rewards.Data;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public sealed class StarRewardData : RewardData
    {
        public readonly double Amount;

        public StarRewardData(double amount)
        {
            Amount = amount;
        }
    }
}
