/*
 * Empty base for every serializable reward data type that a converter produces or reads.
 */
namespace GalraLio.MyGym.Logic.Rewards.Data
{
    public abstract class RewardData
    {
    }
}
