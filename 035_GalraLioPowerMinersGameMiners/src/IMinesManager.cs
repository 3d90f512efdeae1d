using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraLio.PowerMiners.Game.Miners
{
    public interface IMinesManager
    {
        Mine GetCurrentMine();
        /// <summary>
        /// Returns null when no mine has this index.
        /// </summary>
        Mine GetMineById(int id);
        List<Mine> GetAllMines();
        /// <summary>
        /// Stops the current mine, waits for readyToLoad (when given), then loads and starts the mine with this index.
        /// </summary>
        Task SwitchMine(int id, Task readyToLoad = null);
    }
}
