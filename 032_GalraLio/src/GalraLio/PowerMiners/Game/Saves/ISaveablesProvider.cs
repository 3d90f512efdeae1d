using System.Collections.Generic;

namespace GalraLio.PowerMiners.Game.Saves
{
    public interface ISaveablesProvider
    {
        /// <summary>
        /// The running saveables, in load order (highest LoadPriority first).
        /// </summary>
        List<ISaveable> Saveables { get; }
    }
}
