using System;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Game.Saves
{
    /// <summary>
    /// A saveable whose part of the save is the component T.
    /// </summary>
    public interface ISaveable<T> : ISaveable where T : IComponentSave
    {
        T Serialize();

        /// <summary>
        /// False means the component could not take the save; the holder then prepares it as
        /// for a new game.
        /// </summary>
        bool Deserialize(T save, DateTime lastSaveTime);
    }
}
