/*
 * Row of carousel buttons that tracks one active button, moves a selection marker onto it and
 * turns clicks into carousel page switches. Buttons are indexed left to right by world x, and that
 * index is also the CarouselPlateType passed to GameSceneCarousel.
 */
using System.Collections.Generic;
using System.Linq;
using Fenradex.Game.Flow;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Ui;
using GalraLio.Shared.Utils;
using GalraLio.Utils.Common;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.PowerMiners.Views.Carousel {
    public class GameSceneCarouselButtonsGroup : strange.extensions.mediation.impl.View {
        [Inject] public GameStartedAwaiter GameStarted { get; set; }

        [SerializeField, EditorAssigned] private Transform selection;
        [SerializeField, EditorAssigned] private GameSceneCarousel carousel;
        private List<GameSceneCarouselButton> buttons;
        private GameSceneCarouselButton activeButton;

        [UsedImplicitly]
        protected override void Awake() {
            base.Awake();
            buttons = GetComponentsInChildren<GameSceneCarouselButton>().OrderBy(button => button.transform.position.x).ToList();
            foreach (var button in buttons) {
                button.AddClickAction(() => {
                    // IndexOf runs at click time on the sorted list, giving the button's
                    // left-to-right position.
                    carousel.SwitchTo((CarouselPlateType) buttons.IndexOf(button));
                });
            }
        }

        protected override void Start() {
            base.Start();
            GameStarted.OnGameStarted(() => {
                SwitchTo(1);
                // Also snaps the marker straight onto button 1.
                selection.transform.position = buttons[1].transform.position;
            });
        }

        /// <summary>
        /// Locked buttons and the button that is already active are ignored, so clicking either
        /// leaves the selection unchanged.
        /// </summary>
        public void SwitchTo(int index) {
            if (!buttons[index].Enabled) {
                return;
            }
            
            if (buttons[index] == activeButton) {
                return;
            }

            if (activeButton) {
                activeButton.Deactivate();
            }
            
            var button = buttons[index];
            button.Activate();
            activeButton = button;

            selection.DOKill();
            // Any earlier marker move is killed, and the marker then glides to the new button over
            // 0.12 seconds.
            selection.DOMove(activeButton.transform.position, 0.12f);
        }
    }
}
