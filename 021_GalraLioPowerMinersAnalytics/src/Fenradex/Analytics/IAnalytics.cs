using System.Threading.Tasks;

namespace Fenradex.Analytics
{
    /// <summary>
    /// The game's entry to analytics: each tracked event goes to every registered platform.
    /// </summary>
    public interface IAnalytics : IAnalyticsEventTracker
    {
        /// <summary>
        /// Starts every registered platform; completes when all of them have finished starting.
        /// </summary>
        Task Init();
    }
}
