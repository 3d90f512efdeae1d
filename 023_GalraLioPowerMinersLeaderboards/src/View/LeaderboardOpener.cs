/*
 * Hides the leaderboard opener once the game has started and shows it again when
 * LeaderboardFeature's TillUnlocked completes.
 */
using Fenradex.Core.Features;
using Fenradex.Game.Flow;
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.Leaderboards.View
{
    public class LeaderboardOpener : WindowOpener<LeaderboardWindow>
    {
        [Inject]
        public IFeatureSet FeatureSet { private get; set; }
        
        [Inject]
        public GameStartedAwaiter GameStarted { private get; set; }

        protected override void Start()
        {
            base.Start();
            
            GameStarted.OnGameStarted(() =>
            {
                gameObject.SetActive(false);
                Prepare();
            });
        }

        /// <summary>
        /// Nothing awaits this async void method, so an exception here is not returned to any
        /// caller.
        /// </summary>
        private async void Prepare()
        {
            var feature = FeatureSet.GetFeature<LeaderboardFeature>();
            await feature.TillUnlocked();

            // Unity's truth test skips reactivation if the component was destroyed while waiting.
            if (this)
            {
                gameObject.SetActive(true);
            }
        }
    }
}
