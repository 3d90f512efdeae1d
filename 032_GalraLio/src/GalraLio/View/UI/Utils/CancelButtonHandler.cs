/*
 * Handles the Cancel (back) button once the game-started signal has fired. While a tutorial is
 * running a press does nothing; otherwise it goes to the last open window, or it opens the exit
 * window if no window is open.
 */
using System.Linq;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.Shared.Core;
using GalraLio.Shared.Strange;
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.MyGym.View.UI.Utils
{
    public class CancelButtonHandler : strange.extensions.mediation.impl.View
    {
        [Inject]
        public QuitFromApp QuitFromApp { get; set; }
        
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        
        [Inject]
        public GameStarted GameStarted { get; set; }
        
        [Inject]
        public ITutorialChecker TutorialChecker { get; set; }
        
        private bool handleBack;

        protected override void Start()
        {
            base.Start();
            
            // handleBack stays false until GameStarted dispatches, so presses before that are
            // ignored.
            GameStarted.AddListener(() => handleBack = true);
        }

        [UsedImplicitly]
        public void Update()
        {
            if (!handleBack)
            {
                return;
            }
            
            if (Input.GetButtonDown("Cancel"))
            {
                OnCancelButtonPressed();
            }
        }

        private void OnCancelButtonPressed()
        {
            if (TutorialChecker.IsAnyTutorialRunning)
            {
                return;
            }
            
            // The last entry in CurrentWindows decides what back does; for example, ExitWindow
            // closes itself.
            var last = UiBuilder.CurrentWindows.LastOrDefault();
            if (last != null)
            {
                last?.OnBackPressed();
            }
            else
            {
                UiBuilder.CreateWindow<ExitWindow>();
            }
        }
    }
}
