/*
 * Command that awaits an attempt to grant save-conversion compensation. Retain keeps the command
 * alive across the await, and Release ends it once the attempt finishes.
 */
using System;
using Fenradex.Core.Time;
using strange.extensions.command.impl;
using GalraLio.PowerMiners.Game.Flow;
using UnityEngine;

namespace Fenradex.Rewards.Compensation
{
    public class TryGiveSaveConversionCompensationCommand : Command
    {
        [Inject]
        public ISaveConversionCompensator SaveConversionCompensator { get; set; }

        public override async void Execute()
        {
            Retain();
            
            await this.SaveConversionCompensator.TryGiveCompensation();
            
            Release();
        }
    }
}
