using System.Threading.Tasks;

namespace GalraLio
{
    /// <summary>
    /// Awaitable game-time delays for views and commands, built on the AsyncTools awaiters.
    /// </summary>
    public static class AsyncTools
    {
        /// <summary>
        /// Completes after the given number of seconds of game time.
        /// </summary>
        public static Task GetAwaiter(float seconds)
        {
            return global::AsyncTools.Awaiters.Seconds(seconds);
        }

        /// <summary>
        /// Completes after the given number of seconds of game time.
        /// </summary>
        public static Task Wait(float seconds)
        {
            return global::AsyncTools.Awaiters.Seconds(seconds);
        }
    }
}
