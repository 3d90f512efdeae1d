/*
 * Fades the window background in over half a second before signaling completion; fading out
 * signals at once with no animation.
 */
using System;
using DG.Tweening;
using JetBrains.Annotations;
using LanvoVel.Shared.Ui.Faders;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Tutorial.Views.Windows
{
    public class HostWindowFader : UiFader
    {
        [SerializeField, EditorAssigned]
        private CanvasGroup back;
        [SerializeField, EditorAssigned]
        private GameObject host;
        [SerializeField, EditorAssigned]
        private bool animateHost;

        public override void FadeIn(Action onFinished = null)
        {
            back.FadeIn(0.5f).OnComplete(() =>
            {
                // The callback is optional, hence the null-conditional invoke.
                onFinished?.Invoke();
            });
        }

        public override void FadeOut(Action onFinished = null)
        {
            onFinished?.Invoke();
        }
    }
}
