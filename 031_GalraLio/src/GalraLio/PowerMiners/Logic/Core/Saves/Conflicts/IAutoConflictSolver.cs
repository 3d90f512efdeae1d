using GalraLio.PowerMiners.Game.Saves.Data;

namespace GalraLio.PowerMiners.Logic.Core.Saves.Conflicts
{
    /// <summary>
    /// Chooses, without asking the player, which of two saves of one player to keep.
    /// </summary>
    public interface IAutoConflictSolver
    {
        SaveModel Solve(SaveModel local, SaveModel remote);
    }
}
