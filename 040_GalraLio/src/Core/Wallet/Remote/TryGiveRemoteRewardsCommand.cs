/*
 * Checks the server for a pending reward and, if there is one, shows it in a window. On closing,
 * the reward is marked accepted on the server and each currency is granted through the rewarder.
 * The command stays retained until one of these paths finishes.
 */
using System;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Networking;
using GalraLio.Core.Wallet.Remote.Views.Windows;
using LanvoVel.Shared.Ui;
using strange.extensions.command.impl;

namespace GalraLio.Core.Wallet.Remote
{
    public class TryGiveRemoteRewardsCommand : Command
    {
        [Inject]
        public IRemoteRewardProvider RemoteRewardProvider { get; set; }
        [Inject]
        public UiBuilder UiBuilder { get; set; }
        [Inject]
        public IRewarder Rewarder { get; set; }
        [Inject]
        public IInternetStatusProvider InternetStatusProvider { get; set; }
        public override async void Execute()
        {
            // Retain keeps the command alive across the await and until the window closes; each
            // exit path below must call Release.
            Retain();
            
            var rewards = await RemoteRewardProvider.FetchPendingRewardsAsync();
            // Null covers both "nothing pending" and a failed fetch.
            if (rewards == null)
            {
                Release();
                return;
            }
            
            // Rewards are granted only when the window closes. The server key is cleared before
            // they are granted.
            UiBuilder.CreateWindowWithOptions<RemoteRewardsWindow>(new RemoteRewardsWindowOptions
            {
                Message = rewards.Message,
                Rewards = rewards.Currencies,
                ClosingCallback = async () =>
                {
                    try
                    {
                        // If clearing the server key fails, nothing is granted, so the reward is
                        // still there to be fetched next time.
                        await RemoteRewardProvider.AcceptRemoteRewards();
                    }
                    catch (Exception)
                    {
                        Release();
                        return;
                    }
                    
                    foreach (var currencyReward in rewards.Currencies)
                    {
                        Rewarder.GiveReward(currencyReward);
                    }
                        
                    Release();
                }
            });
        }
    }
}
