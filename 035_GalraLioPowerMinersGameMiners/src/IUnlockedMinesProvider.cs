/*
 * Contract returning the list of unlocked mines.
 */
using System.Collections.Generic;

namespace GalraLio.PowerMiners.Game.Miners
{
    public interface IUnlockedMinesProvider
    {
        List<Mine> GetUnlockedMines();
    }
}
