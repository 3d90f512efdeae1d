/*
 * A button view that, when clicked, makes the balloon planner show a freshly generated, animated
 * offer at once, without waiting for its random timer.
 */
using strange.extensions.mediation.impl;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses {
    [RequireComponent(typeof(Button))]
    public class ForceBalloonButton : View {
        [Inject]
        public IBalloonPlanner BalloonPlanner { get; set; }

        protected override void Start() {
            base.Start();
            var button = GetComponent<Button>();
            button.onClick.AddListener(TrySendBalloon);
        }

        public void TrySendBalloon() {
            BalloonPlanner.ForceBalloonProposition(null, true);
        }
    }
}
