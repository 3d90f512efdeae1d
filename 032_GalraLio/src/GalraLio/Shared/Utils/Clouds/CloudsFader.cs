/*
 * Covers screen transitions with a clouds animation instead of a plain fade. Each fade shows the
 * scene's CloudsTransition, waits duration seconds through a DOTween delayed call, runs the
 * callback and hides the clouds again. FadeIn also keeps this object inactive until that moment.
 * With no CloudsTransition in the scene, both methods call back at once.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using LanvoVel.Shared.Ui.Faders;
using UnityEngine;

namespace GalraLio.Shared.Utils.Clouds {
    public class CloudsFader : UiFader {
        [SerializeField] [EditorAssigned] [Range(0.3f, 3.0f)]
        private float duration = 1.0f;

        private CloudsTransition clouds;

        private void Awake() {
            clouds = FindObjectOfType<CloudsTransition>();
        }

        public override void FadeIn(Action onFinished = null) {
            if (!clouds) {
                onFinished?.Invoke();
                return;
            }

            gameObject.SetActive(false);
            clouds.Show();

            DOVirtual.DelayedCall(duration, () => {
                gameObject.SetActive(true);
                onFinished?.Invoke();
                clouds.Hide();
            });
        }

        public override void FadeOut(Action onFinished = null) {
            if (!clouds) {
                onFinished?.Invoke();
                return;
            }

            clouds.Show();

            DOVirtual.DelayedCall(duration, () => {
                onFinished?.Invoke();
                clouds.Hide();
            });
        }
    }
}
