/*
 * Blocks the screen with clouds and a need-internet window while connectivity is lost, and removes
 * them when it returns. Changes that arrive mid-animation are stored in pendingValue and applied
 * by Check once the animation ends. Each block holds a task that ends when the screen unblocks.
 */
using System.Threading.Tasks;
using Fenradex.Shared;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Shared.Utils.Clouds;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;

namespace GalraLio.Shared.Ui.Windows
{
    public class InternetUnavailableScreenBlocker : strange.extensions.mediation.impl.View
    {
        private CloudsTransition clouds;
        /// <summary>
        /// Starts as true (online), so an initial true report causes no change.
        /// </summary>
        private bool currentValue = true;
        private bool pendingValue;
        private bool isAnimating;
        /// <summary>
        /// Created in BlockScreen and passed to SwitchMine, then completed in UnblockScreen.
        /// </summary>
        private TaskCompletionSource<bool> tcs;
        private AppNeedInternetWindow window;

        [Inject]
        public InternetAvailabilityChanged InternetAvailabilityChanged { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        [Inject]
        public IMinesManager MinesManager { get; set; }

        [Inject]
        public IOfflineEarningsCalculator OfflineEarningsCalculator { get; set; }

        protected override void Start()
        {
            base.Start();

            InternetAvailabilityChanged.AddListener(OnInternetChanged);

            // Looks the clouds up in the scene once, at Start.
            clouds = FindObjectOfType<CloudsTransition>();
        }

        protected override void OnDestroy()
        {
            // The ?. covers destruction before injection has set the signal.
            InternetAvailabilityChanged?.RemoveListener(OnInternetChanged);

            base.OnDestroy();
        }

        /// <summary>
        /// Only the latest value is kept; a toggle off and back on during an animation cancels out.
        /// </summary>
        private void OnInternetChanged(bool value)
        {
            pendingValue = value;

            if (!isAnimating)
            {
                Check();
            }
        }

        /// <summary>
        /// Applies pendingValue if it differs from the shown state and returns whether a transition
        /// began. Because it runs only when not animating and flips currentValue, every unblock
        /// follows a finished block, so tcs and window are already set.
        /// </summary>
        private bool Check()
        {
            if (currentValue != pendingValue)
            {
                currentValue = pendingValue;

                if (currentValue)
                {
                    UnblockScreen();
                }
                else
                {
                    BlockScreen();
                }

                return true;
            }

            return false;
        }

        private async Task BlockScreen()
        {
            // Set synchronously before the first await, so later events only update pendingValue.
            isAnimating = true;
            tcs = new TaskCompletionSource<bool>();

            clouds.Show();
            await AsyncTools.GetAwaiter(.4f);
            // Switches to the same mine index, handing it tcs.Task, which UnblockScreen completes.
            MinesManager.SwitchMine(MinesManager.GetCurrentMine().Index, tcs.Task);

            window = UiBuilder.CreateWindow<AppNeedInternetWindow>(UiRootType.Main);

            await AsyncTools.GetAwaiter(.1f);

            isAnimating = false;
            // Picks up any change reported during the block animation.
            Check();
        }

        private async Task UnblockScreen()
        {
            isAnimating = true;
            // Completes the task handed to SwitchMine in BlockScreen.
            tcs.SetResult(true);

            await AsyncTools.GetAwaiter(.2f);

            clouds.Hide();
            window.Close();

            await AsyncTools.GetAwaiter(.3f);

            isAnimating = false;
            // Offline earnings are tried only when no new change is pending, that is, when the
            // screen stays unblocked.
            if (!Check())
            {
                OfflineEarningsCalculator.TryGiveOfflineEarnings();
            }
        }
    }
}
