/*
 * SetTimeOffline takes a TimeSpan spent offline, and TryGiveOfflineEarnings completes with a bool
 * telling whether earnings were given.
 */
using System;
using System.Threading.Tasks;
using galralio.MyGym.Logic.SignalsAndCommands.Rewards;
using GalraLio.MyGym.Logic.Config;
using GalraLio.MyGym.Logic.GameState.DeviceTime;
using GalraLio.MyGym.Logic.Gyms;
using GalraLio.MyGym.Logic.Settings;
using GalraLio.Shared.Popups;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Logic
{
    public interface IOfflineEarningsCalculator
    {
        void SetTimeOffline(TimeSpan time);
        Task<bool> TryGiveOfflineEarnings();
    }
}
