/*
 * Static stopwatch. StartTimer begins timing, and StopTimer returns the elapsed milliseconds cast
 * to int. StartTimer must run first.
 */
using System.Diagnostics;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    internal class TimeTrackerBeforeGameStart
    {
        private static Stopwatch _sw;

        public static void StartTimer()
        {
            _sw = Stopwatch.StartNew();
        }

        public static int StopTimer()
        {
            int value = (int) _sw.ElapsedMilliseconds;
            _sw.Stop();
            return value;
        }
    }
}
