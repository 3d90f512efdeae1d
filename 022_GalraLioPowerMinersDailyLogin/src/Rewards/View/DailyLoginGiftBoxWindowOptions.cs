/*
 * Inputs for the gift box window: entries to list, an optional mine id and miner level for a
 * portrait, and a callback run before closing.
 */
using System;
using System.Collections.Generic;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View
{
    public sealed class DailyLoginGiftBoxWindowOptions : IWindowOptions
    {
        public IEnumerable<DailyLoginGiftBoxItem> Items
        {
            get; set;
        }

        public int? MinerLevel
        {
            get; set;
        }

        public int? MineId
        {
            get; set;
        }

        public Action BeforeClosing
        {
            get;
            set;
        }
    }
}
