/*
 * Shows an interstitial with the Achievement placement when the achievement window closes after an
 * achievement was claimed. Opening the window clears any remembered claim, and a claim records its
 * event data. Closing shows the ad only if a claim is recorded. Subscribe adds the three
 * listeners, and UnSubscribe removes them.
 */
using Fenradex.Achievements;
using Fenradex.Advertising.Interstitials;
using strange.extensions.signal.impl;
using GalraLio.PowerMiners.Game.Achievements.Views;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Advertising.Tasks
{
    public sealed class InterstitialAchievementWindowClosedTask : InterstitialTask<InterstitialAchievementWindowClosedTaskData>
    {
        [Inject]
        public WindowClosed WindowClosed { private get; set; }
        
        [Inject]
        public WindowOpened WindowOpened { private get; set; }
        
        [Inject]
        public AchievementClaimed AchievementClaimed { private get; set; }

        /// <summary>
        /// Non-null only when an achievement was claimed since the achievement window last opened.
        /// </summary>
        private AchievementEventData achievementEventData;

        protected internal override void Subscribe()
        {
            base.Subscribe();

            WindowClosed.AddListener(OnWindowClosed);
            WindowOpened.AddListener(OnWindowOpened);
            AchievementClaimed.AddListener(OnAchievementClaimed);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            
            // The null checks let UnSubscribe run even if injection never set the signals.
            WindowClosed?.RemoveListener(OnWindowClosed);
            WindowOpened?.RemoveListener(OnWindowOpened);
            AchievementClaimed?.RemoveListener(OnAchievementClaimed);
        }

        private void OnWindowClosed(Window window)
        {
            // Example: open, claim, close shows an ad, but open and close with no claim shows
            // none.
            if (window is AchievementWindow && achievementEventData != null)
            {
                TryShowAd("Achievement");
            }
        }

        private void OnWindowOpened(Window window)
        {
            if (window is AchievementWindow)
            {
                achievementEventData = null;
            }
        }

        private void OnAchievementClaimed(AchievementEventData eventData)
        {
            achievementEventData = eventData;
        }
    }

    public sealed class InterstitialAchievementWindowClosedTaskData : InterstitialTaskData<InterstitialAchievementWindowClosedTask>
    {
    }
}
