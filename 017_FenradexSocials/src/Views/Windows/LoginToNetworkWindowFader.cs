/*
 * Shows the window by fading out a LoadingIndicator found in the scene, scaling the content up
 * from 0.8 and fading it in over 0.2 s. Hiding restores the indicator, shrinks and destroys the
 * content, and calls back after a 0.35 s fade.
 */
using System;
using DG.Tweening;
using GalraLio.Shared.Utils.Loading;
using LanvoVel.Shared.Ui.Faders;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace Fenradex.Socials.Views.Windows {
	public class LoginToNetworkWindowFader : UiFader {
		[SerializeField]
		private Transform bumping;

		[SerializeField]
		private CanvasGroup canvasGroup;

		private CanvasGroup loading;

		public override void FadeIn(Action onFinished = null) {
			loading = FindObjectOfType<LoadingIndicator>()?.GetComponent<CanvasGroup>();
			if (loading) {
				loading.FadeOut(0.1f);
			}

			bumping.DOScale(0.8f, 0.2f).From().SetEase(Ease.OutBack).OnComplete(() => {
				if (onFinished != null) {
					onFinished();
				}
			});

			canvasGroup.FadeIn(0.2f);
		}

		public override void FadeOut(Action onFinished = null) {
			// Unity's bool check returns early when this fader is already destroyed.
			if (!this) {
				return;
			}

			if (loading) {
				loading.FadeIn(0.2f);
			}

			bumping.DOScale(0.9f, 0.15f).OnComplete(() => { Destroy(bumping.gameObject); });

			canvasGroup.FadeOut(0.35f).OnComplete(() => {
				if (onFinished != null) {
					onFinished();
				}
			});
		}
	}
}
