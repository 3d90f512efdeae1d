/*
 * Lays out the enabled carousel plates side by side and keeps the plate toggles, the button row
 * and the switch signals in step. Start gathers toggles, plates and the CarouselToggler, and on
 * the next frame sizes the content and snaps to index 1; every PlateUnlocked repeats both steps.
 * Pages change through the toggler's LevelSelectionChanged event, through SwitchTo from
 * RequestCarouselSwitch or button clicks, or through QuickSwitchTo. Plate indices are cast
 * straight to CarouselPlateType, so the enum values must follow the child order of plates and
 * toggles.
 */
using strange.extensions.mediation.impl;
using System;
using System.Collections.Generic;
using System.Linq;
using AsPerSpec;
using JetBrains.Annotations;
using GalraLio.PowerMiners.Strange.Signals;
using GalraLio.PowerMiners.Views.Carousel;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Ui;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Utils;
using LanvoVel.Utils;
using UnityEngine;
using UnityEngine.UI;
using Fenradex.Core;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows {
    public class GameSceneCarousel : InjectableView<GameSceneCarousel> {
        [SerializeField, EditorAssigned] private float spacing = 20f;
        [SerializeField, EditorAssigned] private GameSceneCarouselButtonsGroup buttonsGroup;

        private CarouselToggler carousel;
        private List<Toggle> toggles;
        private List<CarouselPlate> allPlates;

        [Inject] public CarouselSwitched CarouselSwitched { get; set; }
        [Inject] public CarouselSwitching CarouselSwitching { get; set; }
        [Inject] public RequestCarouselSwitch RequestCarouselSwitch { get; set; }

        protected override void Start() {
            base.Start();
            toggles = GetComponentsInChildren<Toggle>().ToList();
            carousel = GetComponentInChildren<CarouselToggler>();
            carousel.LevelSelectionChanged += OnSelectionChanged;
            
            allPlates = GetComponentsInChildren<CarouselPlate>().ToList();
            foreach (var plate in allPlates) {
                plate.PlateUnlocked += OnPlateLockChanged;
            }

            this.ExecuteInNextFrame(() => {
                ScaleUpCarousel();
                QuickSwitchTo(1);
            });
            
            RequestCarouselSwitch.AddListener(OnCarouselSwitchRequested);
        }

        /// <summary>
        /// Unlocking a plate changes how many plates are enabled, so the layout is rebuilt and the
        /// view jumps back to index 1.
        /// </summary>
        void OnPlateLockChanged() {
            ScaleUpCarousel();
            QuickSwitchTo(1);
        }

        void OnCarouselSwitchRequested(CarouselPlateType plate) {
            SwitchTo(plate);
        }

        /// <summary>
        /// Reselecting the same page is ignored, so neither the buttons nor CarouselSwitched
        /// listeners see a switch that changes nothing.
        /// </summary>
        void OnSelectionChanged(int fromIndex, int toIndex) {
            if (fromIndex == toIndex)
                return;
            
            buttonsGroup.SwitchTo(toIndex);
            CarouselSwitched.Dispatch(new CarouselSwitchedData() { From = (CarouselPlateType)fromIndex, To = (CarouselPlateType)toIndex });
        }

        private void ScaleUpCarousel() {
            var width = GetComponent<RectTransform>().rect.width;
            var plates = allPlates.Where(plate => !plate.Disabled).ToArray();

            foreach (var plate in allPlates) {
                plate.gameObject.SetActive(!plate.Disabled);
            }

            var height = carousel.Content.sizeDelta.y;
            // Content width is n plate widths plus n − 1 gaps, e.g. three plates 400 wide with
            // spacing 20 give 1240.
            carousel.Content.sizeDelta = new Vector2(width * plates.Length + spacing * (plates.Length - 1), height);
            for (int i = 0; i < plates.Length; i++) {
                var plate = plates[i];
                plate.rectTransform().sizeDelta = new Vector2(width, plate.rectTransform().sizeDelta.y);
                // Centers plates on the content origin: for three plates 400 wide with spacing 20,
                // i = 0, 1, 2 give x = -420, 0, 420.
                var x = (width + spacing) * i + width / 2f - (width * plates.Length + spacing * (plates.Length - 1)) / 2f;
                plate.rectTransform().anchoredPosition =
                    new Vector2(x, plate.rectTransform().anchoredPosition.y);
            }
        }
        
        /// <summary>
        /// Jumps without animation to the plate at this index in allPlates; if that plate is
        /// disabled, nothing changes.
        /// </summary>
        public void QuickSwitchTo(int index) {
            var from = carousel.CurrentToggleIndex;
            var plate = allPlates[index];
            var plates = allPlates.Where(other => !other.Disabled).ToArray();
            if (!plates.Contains(plate)) {
                return;
            }
            
            foreach (var p in plates) {
                // Only the target's toggle is turned on; the other enabled plates' toggles are
                // turned off.
                p.GetComponent<Toggle>().isOn = p == plate;
            }
                
            var position = carousel.Content.anchoredPosition;
            // Shifting the content by the negated plate x brings that plate to the origin, e.g. a
            // plate at x = 420 gives content x = -420.
            carousel.Content.anchoredPosition = new Vector2(-plate.rectTransform().anchoredPosition.x, position.y);

            buttonsGroup.SwitchTo(index);
            // From is the toggler's current index, which may equal index; unlike
            // OnSelectionChanged, there is no equal-index check here.
            CarouselSwitched.Dispatch(new CarouselSwitchedData() { From = (CarouselPlateType)from, To = (CarouselPlateType)index });
        }
        
        public void OnScrollChanged(Vector2 scroll) {
            
        }
        
        /// <summary>
        /// Announces the target through CarouselSwitching before handing the matching toggle to the
        /// toggler; the enum value indexes toggles, which come in child order.
        /// </summary>
        public void SwitchTo(CarouselPlateType index) {
            CarouselSwitching.Dispatch(index);
            carousel.SwitchTo(toggles[(int)index]);
        }
    }
}
