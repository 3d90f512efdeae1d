using System;
using System.Collections.Generic;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Game.Saves.Data
{
    /// <summary>
    /// One whole save: every component under its [SaveComponent] name, and the UTC time it was
    /// taken.
    /// </summary>
    public class SaveModel
    {
        public const int CurrentVersion = 1;

        public int Version { get; set; } = CurrentVersion;

        public DateTime SaveTime { get; set; }

        public Dictionary<string, IComponentSave> Components { get; } = new Dictionary<string, IComponentSave>();

        /// <summary>
        /// The component of type T, or null when this save does not hold it.
        /// </summary>
        public T Get<T>() where T : class, IComponentSave
        {
            return Get(typeof(T)) as T;
        }

        public IComponentSave Get(Type componentType)
        {
            Components.TryGetValue(SaveInjector.NameOf(componentType), out IComponentSave component);
            return component;
        }

        public void Set(IComponentSave component)
        {
            Components[SaveInjector.NameOf(component.GetType())] = component;
        }
    }
}
