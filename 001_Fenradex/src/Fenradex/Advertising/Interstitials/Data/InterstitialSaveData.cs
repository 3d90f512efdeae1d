/*
 * Saved interstitial state: whether interstitials were disabled, and, per placement, the times at
 * which watched ads were shown, which feed the hourly cap.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.Advertising.Interstitials.Data
{
	public sealed class InterstitialItemSaveData
	{
		public DateTime ShowTime { get; set; }
	}

	[SaveComponent("Interstitial")]
	public sealed class InterstitialSaveData : IComponentSave
	{
		public bool  IsInterstitialDisable { get; set; }

		public Dictionary<string, List<InterstitialItemSaveData>> PlacementForItems { get; set; }
	}
}
