/*
 * Pop-up that shows booster labels one per line, plays its plate animation and then closes itself
 * after a delay.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows
{
	[WindowMeta("BoosterActivationPopUp")]
	public class BoosterActivationPopUp : Window<BoosterActivationPopUpOptions>
	{
		[SerializeField] private TMP_Text text;
		[SerializeField] private Animator animator;

		/// <summary>
		/// Seconds until the window closes; with the defaults the plate hides at 2 s and the window
		/// closes at 3 s.
		/// </summary>
		[SerializeField] private float destroyDelay = 3f;
		[SerializeField] private float hideDelay = 2f;

		protected override BoosterActivationPopUpOptions DefaultOptions => new BoosterActivationPopUpOptions();

		protected override void Prepare()
		{
			text.SetText(string.Join("\n", Options.Labels));

			// The timer can fire after the window is destroyed, so Unity's destroyed-object check
			// guards Close.
			DOVirtual.DelayedCall(destroyDelay, () =>
			{
				if (this)
					Close();
			});

			animator.SetBool("ShowPlate", true);
			animator.SetTrigger("ShowText");

			// Clears ShowPlate after hideDelay so the hide animation plays before the close at
			// destroyDelay.
			DOVirtual.DelayedCall(hideDelay, () =>
			{
				animator.SetBool("ShowPlate", false);
			});
		}
	}

	public class BoosterActivationPopUpOptions : IWindowOptions
	{
		public List<string> Labels { get; set; }
	}
}
