using GalraLio.PowerMiners.Game.Saves.Data;

namespace GalraLio.MyGym.Logic.Core.Saves.Data
{
    /// <summary>
    /// The save of a new player: it holds no components, and applying it prepares every saveable
    /// as for a new game.
    /// </summary>
    public class InitialSaveData : SaveModel
    {
    }
}
