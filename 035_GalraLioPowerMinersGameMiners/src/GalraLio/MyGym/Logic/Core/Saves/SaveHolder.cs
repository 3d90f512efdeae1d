using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.PowerMiners.Game.Saves;
using GalraLio.PowerMiners.Game.Saves.Data;
using strange.extensions.injector.api;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Holds the save chosen at start-up (ProcessSaveCommand, or PrepareInitialSaveCommand for a
    /// new player) until WaitAndApplySaveCommand applies it to the saveables. The applied save
    /// is kept as LastAppliedSave.
    /// </summary>
    [Implements]
    public class SaveHolder
    {
        /// <summary>
        /// The key the save is stored under by both save workers.
        /// </summary>
        public const string SaveKey = "Save";

        private TaskCompletionSource<SaveModel> pendingSave = new TaskCompletionSource<SaveModel>();

        public SaveModel LastAppliedSave { get; private set; }

        public void SetSave(SaveModel save)
        {
            if (save == null)
            {
                throw new ArgumentNullException(nameof(save));
            }

            if (pendingSave.Task.IsCompleted)
            {
                // A newer choice replaces one that was not applied yet.
                pendingSave = new TaskCompletionSource<SaveModel>();
            }

            pendingSave.SetResult(save);
        }

        /// <summary>
        /// Completes once a save is set.
        /// </summary>
        public Task<SaveModel> WaitForSave()
        {
            return pendingSave.Task;
        }

        /// <summary>
        /// Loads the pending save into the saveables (given in load order), then runs their
        /// OnPostLoad. An InitialSaveData, or a save without a saveable's component, or one the
        /// saveable refuses, prepares that saveable as for a new game. The pending save is used up.
        /// </summary>
        public void Apply(IEnumerable<ISaveable> saveables, DateTime utcNow)
        {
            if (!pendingSave.Task.IsCompleted)
            {
                throw new InvalidOperationException("No save to apply.");
            }

            SaveModel save = pendingSave.Task.Result;
            pendingSave = new TaskCompletionSource<SaveModel>();
            bool initial = save is InitialSaveData;
            DateTime saveTime = initial ? utcNow : save.SaveTime;

            var loaded = new List<ISaveable>(saveables);
            foreach (ISaveable saveable in loaded)
            {
                Load(saveable, initial ? null : save, saveTime);
            }

            TimeSpan timeSinceSave = utcNow > saveTime ? utcNow - saveTime : TimeSpan.Zero;
            foreach (ISaveable saveable in loaded)
            {
                saveable.OnPostLoad(timeSinceSave, utcNow);
            }

            LastAppliedSave = save;
        }

        private static void Load(ISaveable saveable, SaveModel save, DateTime saveTime)
        {
            Type componentType = saveable.GetComponentType();
            var component = componentType == null ? null : save?.Get(componentType);
            if (component != null && saveable.DeserializeComponent(component, saveTime))
            {
                return;
            }

            if (component != null)
            {
                Debug.LogWarning($"{saveable.GetType().Name} refused its saved {componentType.Name}; it starts as new.");
            }

            saveable.PrepareInitial();
        }
    }
}
