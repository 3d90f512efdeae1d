/*
 * Hides its game object at game start unless the mine with id 1 has already reached the required
 * merged level, then shows it again once a miner of at least that level is unlocked. For example,
 * with requiredLevel 4 and MergedMaximum 2 the object hides; a level-3 unlock is ignored, and a
 * level-4 unlock shows it and stops listening.
 */
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Miners.Views;
using UnityEngine;
using View = strange.extensions.mediation.impl.View;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui {
    public class MinerLevelEnabler : View
    {
        [SerializeField]
        [EditorAssigned]
        private int requiredLevel;
        
        [Inject]
        public IMinesManager MinesManager { get; set; }
        [Inject]
        public GameStarted GameStarted { get; set; }
        [Inject]
        public NewMinerUnlocked NewMinerUnlocked { get; set; }

        /// <summary>
        /// Holds the game-start delegate so OnDestroy can remove the same instance; it stays null
        /// if Start never ran.
        /// </summary>
        private System.Action onGameStarted;


        protected override void Start() {
            base.Start();
            
            GameStarted.AddListener(onGameStarted = () => {
                if (MinesManager.GetMineById(1).MergedMaximum >= requiredLevel) {
                    return;
                }

                gameObject.SetActive(false);
                NewMinerUnlocked.AddListener(OnMinerUnlocked);
            });
        }


        protected override void OnDestroy() {
            // Both listeners are removed only when Start assigned the delegate, including the
            // unlock listener in the case where the object never hid.
            if (onGameStarted != null) {
                GameStarted.RemoveListener(onGameStarted);
                NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
            }
            base.OnDestroy();
        }

        private void OnMinerUnlocked(Miner miner) {
            if (miner.Level < requiredLevel) {
                return;
            }
            
            gameObject.SetActive(true);
            // Unsubscribes after the first qualifying unlock, since the object only needs to be
            // shown once.
            NewMinerUnlocked.RemoveListener(OnMinerUnlocked);
        }
    }
}
