/*
 * Grants offline earnings at startup, except on the player's first login.
 */
using strange.extensions.command.impl;
using System;
using GalraLio.PowerMiners.Game.Logic;
using LanvoVel.Player.Saves;

namespace GalraLio.PowerMiners.Game.Flow
{
    public class CollectOfflineEarningsCommand : Command
    {
        [Inject]
        public SessionData SessionData { get; set; }

        [Inject]
        public IOfflineEarningsCalculator OfflineEarningsCalculator { get; set; }

        public override async void Execute()
        {
            // A first login has no earlier session, so nothing is calculated.
            if (this.SessionData.FirstLogin)
            {
                return;
            }

            // Retain keeps the command alive across the await. Release then ends it once the
            // earnings attempt has finished.
            this.Retain();

            await this.OfflineEarningsCalculator.TryGiveOfflineEarnings();

            this.Release();
        }
    }
}
