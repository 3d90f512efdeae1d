/*
 * Reacts to Unity's OnApplicationPause once the GameStarted signal has fired. Going to the
 * background switches offline earnings tracking on and requests a full save. Coming back closes
 * open windows not marked with WindowIgnorePauseAttribute and tries to grant offline earnings. In
 * both cases ApplicationPaused is then dispatched with the pause flag.
 */
using strange.extensions.signal.impl;
using System.Reflection;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.Shared.Core;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    public class PauseChecker : strange.extensions.mediation.impl.View
    {
        [Inject] public IOfflineEarningsCalculator OfflineEarningsCalculator { get; set; }
        [Inject] public ITutorialChecker TutorialChecker { get; set; }
        [Inject] public SaveRequested SaveRequested { get; set; }
        [Inject] public GameStarted GameStarted { get; set; }
        [Inject] public ApplicationPaused ApplicationPaused { get; set; }

        private bool gameStarted;

        protected override void Start()
        {
            base.Start();
            GameStarted.AddListener(OnGameStarted);
        }

        private void OnGameStarted()
        {
            gameStarted = true;
        }

        private void OnApplicationPause(bool pauseStatus)
        {
            if (!gameStarted)
            {
                return;
            }

            if (pauseStatus)
            {
                OfflineEarningsCalculator.OnSwitchToOffline();
                SaveRequested.Dispatch(SaveType.Full);
            }
            else
            {
                if (TutorialChecker.IsAnyTutorialRunning)
                {
                    // While a tutorial runs, resuming skips window closing, earnings and the
                    // ApplicationPaused dispatch below.
                    return;
                }
                
                // Windows are gathered before earnings are granted, so any window opened by
                // TryGiveOfflineEarnings is not in this list.
                var windows = FindObjectsOfType<Window>();

                foreach (var window in windows)
                {
                    // The attribute is checked on each window's runtime type.
                    var ignoreAttribute = window.GetType().IsDefined(typeof(WindowIgnorePauseAttribute));
                    if (!ignoreAttribute)
                    {
                        window.Close();
                    }
                }

                OfflineEarningsCalculator.TryGiveOfflineEarnings();
            }
            
            ApplicationPaused.Dispatch(pauseStatus);
        }
    }
}
