/*
 * Fetches leaderboard data from PlayFab by wrapping its callback-based client calls in tasks.
 * UpdateLeaderboard first uploads the player's lifetime coin total as the statistic, then reads
 * the top entries and the player's own entry, converting each PlayFab entry to a LeaderboardItem.
 * A PlayFab error in any step ends the sequence and yields NoConnection with whatever was fetched
 * before it.
 */
namespace GalraLio.PowerMiners.Leaderboards.Logic
{
	using GalraLio.Core.Wallet;
	using GalraLio.MyGym.Logic.Currencies;
	using Domain;
	using GalraLio.Utils.Math;
	using PlayFab;
	using PlayFab.ClientModels;
	using GalraLio.PlayFabCustom;
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Threading.Tasks;
	using UnityEngine;

	internal sealed class PlayFabLeaderboardProvider : ILeaderboardProvider
	{
		/// <summary>
		/// The top list is read from position 0, so it holds at most the first 100 ranks.
		/// </summary>
		private const int MaxMembersInLeaderBoard = 100;

		[Inject]
		public IWallet Wallet { private get; set; }

		public async Task<LeaderboardUpdateData> UpdateLeaderboard(string name)
		{
			IEnumerable<LeaderboardItem> topPlayers = default;
			LeaderboardItem currentPlayer = default;
			try
			{
				// The statistic is written before the reads, and a failure here leaves both
				// results null.
				await UpdatePlayerStatistic(name);

				await 1f;

				topPlayers = await GetTopPlayersStatistic(name);
				currentPlayer = await GetPlayerStatistic(name);
			}
			catch (PlayFab.PlayFabException)
			{
				return new LeaderboardUpdateData(topPlayers, currentPlayer, LeaderboardState.NoConnection);
			}
			catch (PlayFabCustom.PlayFabException)
			{
				return new LeaderboardUpdateData(topPlayers, currentPlayer, LeaderboardState.NoConnection);
			}

			return new LeaderboardUpdateData(topPlayers, currentPlayer, LeaderboardState.Loaded);
		}

		private Task<IEnumerable<LeaderboardItem>> GetTopPlayersStatistic(string leaderboardName)
		{
			var taskComp = new TaskCompletionSource<IEnumerable<LeaderboardItem>>();

			var request = new GetLeaderboardRequest
			{
				MaxResultsCount = MaxMembersInLeaderBoard,
				StartPosition = 0,
				StatisticName = leaderboardName,
				ProfileConstraints = new PlayerProfileViewConstraints
				{
					ShowAvatarUrl = true,
					ShowDisplayName = true,
				}
			};

			PlayFabClientAPI.GetLeaderboard(request, result =>
			{
				// Select is deferred, so the entries are converted again each time TopPlayers is
				// enumerated.
				taskComp.SetResult(result.Leaderboard.Select(t => t.ToLeaderboardItem()));
			}, error =>
			{
				Debug.Log(error.GenerateErrorReport());
				taskComp.SetException(new PlayFabCustom.PlayFabException(error));
			});

			return taskComp.Task;
		}

		private Task<LeaderboardItem> GetPlayerStatistic(string leaderboardName)
		{
			var taskComp = new TaskCompletionSource<LeaderboardItem>();

			var request = new GetLeaderboardAroundPlayerRequest()
			{
				MaxResultsCount = 1,
				StatisticName = leaderboardName,
				ProfileConstraints = new PlayerProfileViewConstraints
				{
					ShowAvatarUrl = true,
					ShowDisplayName = true,
				}
			};

			PlayFabClientAPI.GetLeaderboardAroundPlayer(request, result =>
			{
				// An empty result yields a null player, which LeaderboardsLogic treats as a reason
				// to keep its previous Player.
				if (result.Leaderboard.Count == 0)
				{
					taskComp.SetResult(null);
					return;
				}

				var item = result.Leaderboard[0].ToLeaderboardItem();
				taskComp.SetResult(item);
			}, error =>
			{
				Debug.Log(error.GenerateErrorReport());
				taskComp.SetException(new PlayFabCustom.PlayFabException(error));
			});

			return taskComp.Task;
		}

		private Task UpdatePlayerStatistic(string leaderboardName)
		{
			var taskComp = new TaskCompletionSource<bool>();

			var playerCoinsAccount = Wallet.GetAccount(CurrencyType.IdleCoins);
			// Lifetime total is coins held plus coins spent; for example, 300 held and 700 spent
			// give 1000. It is cast to double, then encoded into the int statistic by
			// CodeDoubleToInt, and reads decode it with DecodeDoubleFormInt.
			var coins = (double)(playerCoinsAccount.Spent + playerCoinsAccount.Amount);

			var request = new UpdatePlayerStatisticsRequest
			{
				Statistics = new List<StatisticUpdate>
				{
					new StatisticUpdate 
					{
						StatisticName = leaderboardName,
						Value = coins.CodeDoubleToInt()
					}
				}
			};

			PlayFabClientAPI.UpdatePlayerStatistics(request, r =>
			{
				taskComp.SetResult(true);
			}, error =>
			{
				Debug.Log(error.GenerateErrorReport());
				taskComp.SetException(new PlayFabCustom.PlayFabException(error));
			});

			return taskComp.Task;
		}
	}

	internal static class PlayFabExtensions
	{
		/// <summary>
		/// Both read requests ask for the avatar URL and display name in the profile, which this
		/// mapping reads from each entry.
		/// </summary>
		internal static LeaderboardItem ToLeaderboardItem(this PlayerLeaderboardEntry entry)
		{
			return new LeaderboardItem(
				entry.PlayFabId,
				entry.Position,
				entry.StatValue.DecodeDoubleFormInt(),
				entry.DisplayName,
				entry.Profile.AvatarUrl);
		}
	}
}
