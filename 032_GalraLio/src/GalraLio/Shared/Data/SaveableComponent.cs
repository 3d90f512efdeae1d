/*
 * Base for logic components whose state round-trips through a save object of type T. Subclasses
 * implement Serialize and Deserialize, and a fresh start goes through the same Deserialize path
 * via PrepareInitial. ScheduleSave asks for a save by dispatching the injected SaveRequested
 * signal, with Migration as the default save type.
 */
using System;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Saves;
using GalraLio.Shared.Saves.Data.Components;
using LanvoVel.Shared.Utils;

namespace GalraLio.Shared.Data {
    public abstract class SaveableComponent<T> : LogicComponent, ISaveable<T> where T : IComponentSave, new() {
        [Inject] public SaveRequested SaveRequested { get; set; }

        public abstract T Serialize();

        public abstract bool Deserialize(T save, DateTime lastSaveTime);

        protected void ScheduleSave(SaveType saveType = SaveType.Migration) {
            SaveRequested.Dispatch(saveType);
        }

        public virtual Priority LoadPriority => Priority.Normal;

        public virtual void PrepareInitial() {
            Deserialize(PrepareInitialSave(), DateTime.UtcNow);
        }

        protected virtual T PrepareInitialSave() {
            return new T();
        }

        public virtual void OnPostLoad(TimeSpan timeSinceSave, DateTime utcNow) {
        }
    }
}
