/*
 * Window opener that is shown or hidden once, when the game starts, depending on whether the daily
 * login feature is available; it does not track later changes in availability.
 */
using Fenradex.Core.Features;
using Fenradex.Game.Flow;
using GalraLio.Shared.Ui.Components;

namespace GalraLio.PowerMiners.DailyLogin.Views
{
    public sealed class DailyLoginOpener : WindowOpener<DailyLoginWindow>
    {
        [Inject] public IFeatureSet FeatureSet { private get; set; }
        [Inject] public GameStartedAwaiter GameStarted { private get; set; }

        protected override void Start()
        {
            base.Start();

            GameStarted.OnGameStarted(() =>
            {
                gameObject.SetActive(FeatureSet.GetFeature<DailyLoginFeature>().IsAvailable);
            });
        }
    }
}
