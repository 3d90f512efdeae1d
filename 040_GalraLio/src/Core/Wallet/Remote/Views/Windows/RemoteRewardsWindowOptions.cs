/*
 * Options for the remote rewards window: rewards to list, message to show, and a callback invoked
 * when the window begins closing.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using LanvoVel.Shared.Ui;

namespace GalraLio.Core.Wallet.Remote.Views.Windows
{
    public class RemoteRewardsWindowOptions : IWindowOptions
    {
        public List<CurrencyReward> Rewards { get; set; }
        public string Message { get; set; }
        public Action ClosingCallback { get; set; }
    }
}
