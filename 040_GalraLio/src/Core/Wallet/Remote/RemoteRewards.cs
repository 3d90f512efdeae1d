/*
 * RemoteRewards is the parsed result handed to the UI; RemoteRewardDescription mirrors the JSON
 * stored on the server, with an integer amount per currency.
 */
using System.Collections.Generic;
using GalraLio.Shared.Wallet.Currencies.Rewards;

namespace GalraLio.Core.Wallet.Remote
{
    public class RemoteRewards
    {
        public List<CurrencyReward> Currencies { get; set; }
        public string Message { get; set; }
    }

    public class RemoteRewardDescription
    {
        public string Message { get; set; }
        public int Gems { get; set; }
        public int Bucks { get; set; }
        public int Coins { get; set; }
    }
}
