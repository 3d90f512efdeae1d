/*
 * Keeps a cached view of one leaderboard and refreshes it on a timer. After Start, it waits for
 * the game to start and for the leaderboard feature to unlock, then asks the provider for fresh
 * data. It copies over whatever the provider returned, dispatches LeaderboardUpdated with the new
 * and old positions, and schedules the next refresh.
 */
namespace GalraLio.PowerMiners.Leaderboards.Logic
{
	using Fenradex.Core.Features;
	using strange.extensions.signal.impl;
	using Fenradex.Game.Flow;
	using Configs;
	using Domain;
	using Game.Logic;
	using System;
	using System.Threading.Tasks;
	using GalraLio.Shared.Core;
	using Utils;

	public sealed class LeaderboardsLogic : LogicComponent, ILeaderboard
	{
		/// <summary>
		/// Statistic name the provider both writes to and reads from.
		/// </summary>
		private const string LeaderboardName = "LifeTimeProfit";

		[Inject]
		public GameStartedAwaiter GameStartedAwaiter { private get; set; }

		[Inject]
		public IScheduler Scheduler { private get; set; }

		[Inject]
		public LeaderboardConfig Config { private get; set; }

		[Inject]
		public LeaderboardUpdated LeaderboardUpdated { private get; set; }

		[Inject]
		public IFeatureSet FeatureSet { private get; set; }

		[Inject]
		public ILeaderboardProvider Provider { private get; set; }

		public LeaderboardItem Player { get; private set; }

		/// <summary>
		/// Stays Loading, the enum default, until the first update finishes.
		/// </summary>
		public LeaderboardState State { get; private set; }

		public void Init()
		{
			Prepare();
		}

		public override async Task Start()
		{
			await base.Start();
			GameStartedAwaiter.OnGameStarted(WaitForFeatureUnlock);
		}

		private async void WaitForFeatureUnlock()
		{
			await FeatureSet.GetFeature<LeaderboardFeature>().TillUnlocked();
			UpdateData();
		}


		/// <summary>
		/// Reschedules itself every RefreshFrequencyInSec seconds whatever State the provider
		/// reported, so failed fetches are retried on the same interval.
		/// </summary>
		private async void UpdateData()
		{
			var updateData = await Provider.UpdateLeaderboard(LeaderboardName);

			State = updateData.State;
			// Both positions are read before Player is replaced, or previousPosition would already
			// be the new one; for example, old 5 and new 3 give args (3, 5).
			var newPosition = updateData.Player?.Position;
			var previousPosition = Player?.Position;

			// Null parts of a failed fetch keep the previous values instead of clearing them.
			if (updateData.Player != null)
			{
				Player = updateData.Player;
			}

			if (updateData.TopPlayers != null)
			{
				TopPlayers = updateData.TopPlayers;
			}
  
			LeaderboardUpdated.Dispatch(new LeaderboardUpdatedEventArgs(newPosition, previousPosition));
			
			Scheduler.ScheduleIn(TimeSpan.FromSeconds(Config.General.RefreshFrequencyInSec), UpdateData);
		}

		public System.Collections.Generic.IEnumerable<LeaderboardItem> TopPlayers { get; private set; } = new System.Collections.Generic.List<LeaderboardItem>();
	}

	public sealed class LeaderboardUpdated : Signal<LeaderboardUpdatedEventArgs>
	{
	}

	public sealed class LeaderboardUpdatedEventArgs
	{
		public readonly int? CurrentPosition;
		public readonly int? PreviousPosition;

		public LeaderboardUpdatedEventArgs(int? currentPosition, int? previousPosition)
		{
			CurrentPosition = currentPosition;
			PreviousPosition = previousPosition;
		}
	}
}
