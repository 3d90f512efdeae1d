/*
 * Grants offline earnings on a returning login and does nothing on the first login. Retain holds
 * the command open across the await, so a command sequence waits until the earnings call finishes,
 * and Release then lets it continue.
 */
using strange.extensions.command.impl;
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
            if (SessionData.FirstLogin)
                return;

            Retain();
            await OfflineEarningsCalculator.TryGiveOfflineEarnings();
            Release();
        }
    }
}
