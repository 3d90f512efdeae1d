using System.Threading.Tasks;

namespace Fenradex.Analytics
{
    /// <summary>
    /// One analytics service. It is registered in the IAnalyticsPlatformRegistry and then gets
    /// every event the game tracks.
    /// </summary>
    public interface IAnalyticsPlatform : IAnalyticsEventTracker
    {
        /// <summary>
        /// Starts the service; the task tells whether it is ready.
        /// </summary>
        Task<bool> InitAsync();
    }
}
