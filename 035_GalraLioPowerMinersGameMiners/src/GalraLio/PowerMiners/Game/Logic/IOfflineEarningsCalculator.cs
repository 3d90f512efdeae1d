/*
 * Contract for offline earnings: note the switch to offline, try granting earnings asynchronously,
 * compute one mine's amount.
 */
using System.Threading.Tasks;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.Shared.Utils.Amounts;

namespace GalraLio.PowerMiners.Game.Logic
{
    public interface IOfflineEarningsCalculator
    {
        void OnSwitchToOffline();
        Task<bool> TryGiveOfflineEarnings();
        Amount CalculateOfflineEarningsFor(Mine mine);
    }
}
