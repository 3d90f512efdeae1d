/*
 * Tab button for one carousel plate. Activate and Deactivate tween the icon's sprite, scale and
 * height and fade the label in or out. A button whose plate is locked stays grayed and unclickable
 * until the plate raises PlateUnlocked. Enabled reports that lock state to
 * GameSceneCarouselButtonsGroup, which decides which button is active and wires clicks through
 * AddClickAction.
 */
using System;
using JetBrains.Annotations;
using GalraLio.Shared.Localization;
using GalraLio.Utils.Common;
using TMPro;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;
using Fenradex.Game.Flow;
using DG.Tweening;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using Shared.Utils;

namespace GalraLio.PowerMiners.Views.Carousel {
    public class GameSceneCarouselButton : strange.extensions.mediation.impl.View {
        [Inject] public GameStartedAwaiter GameStarted { get; set; }

        [SerializeField] private CarouselPlate plate;
        [SerializeField] private Sprite activeSprite;
        [SerializeField] private Image selectedBack;
        [SerializeField] private Image icon;
        [SerializeField] private TMP_Text label;
        [SerializeField] private Material grayscale;
        [SerializeField] private CanvasGroup indicator;
        /// <summary>
        /// x is the idle icon scale and y the active one; Activate tweens from x to y and
        /// Deactivate from y to x.
        /// </summary>
        [SerializeField, MinMaxSlider(0.5f, 1.5f)] private Vector2 scaling;

        private CanvasGroup cg;
        private Sprite inactiveSprite;
        private Sprite inactiveBack;
        private float offsetedY;
        private float originalY;
        private Button button;
        
        public bool Enabled { get; private set; } = true;
        
        protected override void Awake() {
            inactiveSprite = icon.sprite;
            // The label is faded through an added CanvasGroup that starts invisible and lets
            // clicks pass through it.
            cg = label.gameObject.AddComponent<CanvasGroup>();
            cg.alpha = 0f;
            cg.blocksRaycasts = false;
            button = GetComponent<Button>();

            var rect = icon.GetComponent<RectTransform>();
            originalY = rect.anchoredPosition.y;
            // When active, the icon sits 35 units above its resting anchored y.
            offsetedY = originalY + 35f;
        }

        protected override void Start() {
            base.Start();
            GameStarted.OnGameStarted(() => {
                // A button with no plate, or whose plate is already enabled, stays interactive.
                if (!plate || !plate.Disabled)
                    return;

                button.enabled = false;
                Enabled = false;
                
                if (indicator)
                    indicator.alpha = 0f;
                
                icon.material = grayscale;
                // Only this subscription removes the locked look; nothing in this class locks the
                // button again.
                plate.PlateUnlocked += () => {
                    button.enabled = true;
                    Enabled = true;
                    icon.material = null;
                    if (indicator)
                        indicator.alpha = 1f;
                };
            });
        }

        public void AddClickAction(Action action) {
            button.onClick.AddListener(() => action?.Invoke());
        }

        public void Activate() {
            icon.sprite = activeSprite;
            icon.DOKill();
            // DOKill first stops any running tween, and the scale is then snapped to the idle
            // value before tweening, so a repeated call mid-animation restarts from a known state.
            icon.transform.localScale = Vector3.one * scaling.x;
            icon.transform.DOScale(scaling.y, 0.2f);
            
            var rect = icon.GetComponent<RectTransform>();
            rect.DOAnchorPosY(offsetedY, 0.2f);

            label.DOKill();
            cg.FadeIn(0.2f);
        }

        public void Deactivate() {
            icon.sprite = inactiveSprite;
            icon.DOKill();
            icon.transform.localScale = Vector3.one * scaling.y;
            icon.transform.DOScale(scaling.x, 0.2f);
            
            var rect = icon.GetComponent<RectTransform>();
            rect.DOAnchorPosY(originalY, 0.2f);

            label.DOKill();
            cg.FadeOut(0.2f);
        }
    }
}
