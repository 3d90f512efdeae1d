using Fenradex.Analytics;
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Strange.Contexts
{
    /// <summary>
    /// Keeps the StartApp sequence waiting until analytics has finished starting up.
    /// </summary>
    internal class StartAnalyticsCommand : Command
    {
        [Inject] public IAnalytics Analytics { get; set; }

        public override async void Execute()
        {
            // Retain holds the sequence open across the await, and Release lets it move on. If
            // Init throws, Release never runs and the sequence does not continue.
            Retain();
            await Analytics.Init();
            Release();
        }
    }
}
