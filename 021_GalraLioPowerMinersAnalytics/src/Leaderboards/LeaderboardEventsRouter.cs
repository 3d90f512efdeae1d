/*
 * Sends an analytics event when the leaderboard window opens. It also sends one when a leaderboard
 * update reports both a previous and a current position.
 */
using Fenradex.Analytics;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Leaderboards.Logic;
using GalraLio.PowerMiners.Leaderboards.View;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Analytics.Leaderboards
{
    internal sealed class LeaderboardEventsRouter : BaseAnalyticEventsRouter
    {
        [Inject]
        public WindowOpened WindowOpened { private get; set; }

        [Inject]
        public LeaderboardUpdated LeaderboardUpdated { private get; set; }

        protected override void Subscribe()
        {
            // WindowOpened fires for every window, so the handler filters by type rather than the
            // subscription.
            WindowOpened.AddListener(OnWindowOpened);
            LeaderboardUpdated.AddListener(OnLeaderboardUpdated);
        }

        protected override void Unsubscribe()
        {
            WindowOpened?.RemoveListener(OnWindowOpened);
            LeaderboardUpdated?.RemoveListener(OnLeaderboardUpdated);
        }

        private void OnWindowOpened(Window window)
        {
            // Only a LeaderboardWindow passes this check; any other window is ignored.
            if (!(window is LeaderboardWindow))
            {
                return;
            }
            Analytics.TrackGameEvent("LeaderboardOpened", new System.Collections.Generic.Dictionary<string, object>(GetBaseEvents()));
        }

        private void OnLeaderboardUpdated(LeaderboardUpdatedEventArgs args)
        {
            // Updates that lack either position are ignored, so both fields in the event always
            // hold a number.
            if (!args.CurrentPosition.HasValue || !args.PreviousPosition.HasValue)
            {
                return;
            }
            
            // Both positions are shifted up by one before sending: a position of 0 is reported as
            // 1, and 4 as 5.
            Analytics.TrackGameEvent("LeaderboardUpdated", new System.Collections.Generic.Dictionary<string, object>(GetBaseEvents())
            {
                ["currentPosition"] = args.CurrentPosition + 1,
                ["previousPosition"] = args.PreviousPosition + 1
            });
        }
    }
}
