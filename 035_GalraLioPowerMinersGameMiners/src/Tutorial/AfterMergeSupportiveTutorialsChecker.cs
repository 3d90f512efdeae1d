/*
 * Starts a supportive tutorial after merges other than the first. It requires mine 1 to have
 * reached a merged maximum of 8. It also waits at least one minute after the last tutorial start
 * recorded here.
 */
using System;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Tutorial.Logic.Scriptable;
using GalraLio.PowerMiners.Tutorial.Views;

namespace GalraLio.PowerMiners.Game.Miners.Tutorial
{
	public class AfterMergeSupportiveTutorialsChecker : SupportiveTutorialsConditionChecker
	{
		/// <summary>
		/// Minimum MergedMaximum of mine 1 before this tutorial may show.
		/// </summary>
		private const int MineMinerToShow = 8;
		private readonly TimeSpan MinimumGapBetweenSupportiveTutorials = TimeSpan.FromMinutes(1);
		/// <summary>
		/// Stays null until a tutorial starts, so the first readiness check skips the gap test.
		/// </summary>
		private DateTime? lastSupportiveTutorialStart;

		[Inject]
		public MinersMerged MinersMerged { get; set; }

		[Inject]
		public IMinesManager MinesManager { get; set; }

		public override void Subscribe()
		{
			MinersMerged.AddListener(OnMinersMerged);
		}

		private void OnMinersMerged(Miner arg1, Miner arg2, bool firstMerge)
		{
			// The first merge never triggers this check.
			if (firstMerge)
			{
				return;
			}
			StartIfNeeded();
		}

		protected override void OnTutorialStarting()
		{
			base.OnTutorialStarting();

			// Recorded before any gap check reads it. A start at 12:00:00 blocks new starts until
			// 12:01:00.
			lastSupportiveTutorialStart = DateTime.UtcNow;
		}

		protected override bool IsReady()
		{
			if (MinesManager.GetMineById(1).MergedMaximum < MineMinerToShow)
			{
				return false;
			}

			if (lastSupportiveTutorialStart != null)
			{
				if (DateTime.UtcNow < lastSupportiveTutorialStart + MinimumGapBetweenSupportiveTutorials)
				{
					return false;
				}
			}

			// Both the merge threshold and the gap were passed.
			return true;
		}

		public override void Unsubscribe()
		{
			MinersMerged.RemoveListener(OnMinersMerged);
		}
	}
}
