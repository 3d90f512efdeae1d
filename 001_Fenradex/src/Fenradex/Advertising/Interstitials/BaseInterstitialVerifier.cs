/*
 * Defines the gate that the interstitial logic consults. Subclasses decide CanShowAds and call
 * SetDisableState, which stores the flag and raises DisabledStateChanged only when the value
 * actually changes, so repeated calls with the same value stay silent.
 */
using System;
using GalraLio.PowerMiners.Game.Logic;

namespace Fenradex.Advertising.Interstitials
{
	public interface IInterstitialVerifier
	{
		bool IsDisabled { get; }
		bool CanShowAds { get; }

		event Action<bool> DisabledStateChanged;

		void Init();
	}

	public abstract class BaseInterstitialVerifier : LogicComponent, IInterstitialVerifier
	{
		public bool IsDisabled { get; private set; }

		public abstract bool CanShowAds { get; }
		public event Action<bool> DisabledStateChanged;

		protected void SetDisableState(bool value)
		{
			if (value == IsDisabled)
			{
				return;
			}

			IsDisabled = value;
			DisabledStateChanged?.Invoke(value);
		}

		public void Init() { Prepare(); }
	}
}
