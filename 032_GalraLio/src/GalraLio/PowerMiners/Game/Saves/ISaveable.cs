using System;
using LanvoVel.Shared.Utils;

namespace GalraLio.PowerMiners.Game.Saves
{
    /// <summary>
    /// A logic component that keeps part of the save. Saveables are loaded in descending
    /// LoadPriority; OnPostLoad runs on each once all of them are loaded.
    /// </summary>
    public interface ISaveable
    {
        Priority LoadPriority { get; }

        /// <summary>
        /// Puts the component into the state of a new game.
        /// </summary>
        void PrepareInitial();

        void OnPostLoad(TimeSpan timeSinceSave, DateTime utcNow);
    }
}
