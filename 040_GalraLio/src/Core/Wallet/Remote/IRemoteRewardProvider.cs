/*
 * Fetches pending server-side rewards and marks them accepted, both asynchronously.
 */
using System.Threading.Tasks;

namespace GalraLio.Core.Wallet.Remote
{
    public interface IRemoteRewardProvider
    {
        Task<RemoteRewards> FetchPendingRewardsAsync();
        Task AcceptRemoteRewards();
    }
}
