/*
 * Reads a pending reward from the player's PlayFab user data under the "Reward" key. The stored
 * JSON is turned into a list of currency rewards, one per non-zero amount, plus a message.
 * Accepting the reward deletes that key. A missing key and any failure both give null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using PlayFab.ClientModels;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PlayFabCustom;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.Core.Wallet.Remote
{
    public class PlayFabRemoteRewardProvider : IRemoteRewardProvider
    {
        const string Key = "Reward";

        public async Task<RemoteRewards> FetchPendingRewardsAsync()
        {
            try
            {
                GetUserDataResult result = await PlayFabAsync.GetUserData(Key);

                // No key means nothing is pending; the caller treats null as "no reward".
                if (!result.Data.ContainsKey(Key))
                {
                    return null;
                }
                
                // The stored value is a JSON string; a malformed one throws and ends up in the
                // catch below.
                RemoteRewardDescription reward = JsonConvert.DeserializeObject<RemoteRewardDescription>(result.Data[Key].Value);

                List<CurrencyReward> currencyRewards = new List<CurrencyReward>();

                // Zero amounts are left out, so a reward with only Gems set yields a single entry.
                if (reward.Gems != 0)
                {
                    currencyRewards.Add(new CurrencyReward(reward.Gems.Of<Gems>(), "RemoteReward"));
                }
                
                if (reward.Bucks != 0)
                {
                    // The Bucks field is granted as Gold.
                    currencyRewards.Add(new CurrencyReward(reward.Bucks.Of<Gold>(), "RemoteReward"));
                }
                
                if (reward.Coins != 0)
                {
                    currencyRewards.Add(new CurrencyReward(reward.Coins.Of<IdleCoins>(), "RemoteReward"));
                }

                return new RemoteRewards
                {
                    Message = reward.Message,
                    Currencies = currencyRewards
                };
            }
            catch (Exception e)
            {
                // Network and parse errors are only logged and reported the same way as no reward.
                Debug.LogError($"Remote reward wasn't fetched or couldn't be parsed: {e}");
                return null;
            }
        }

        public async Task AcceptRemoteRewards()
        {
            // Removing the key is what stops the same reward from being fetched again.
            await PlayFabAsync.UpdateUserData(keysToRemove: Key);
        }
    }
}
