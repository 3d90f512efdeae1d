/*
 * Reward categories, with stable numeric values fixed explicitly.
 */
namespace GalraLio.MyGym.Logic.Rewards
{
    public enum RewardType
    {
        Currency = 0,
        Star = 1,
        Bonus = 2
    }
}
