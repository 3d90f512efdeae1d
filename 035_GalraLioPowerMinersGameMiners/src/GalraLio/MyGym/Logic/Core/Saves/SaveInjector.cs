using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// The registry of save components: installers register each component type, stored in the
    /// save under its [SaveComponent] name.
    /// </summary>
    public static class SaveInjector
    {
        private static readonly Dictionary<string, Type> typesByName = new Dictionary<string, Type>();

        public static void Register<T>() where T : IComponentSave
        {
            Register(typeof(T));
        }

        public static void Register(Type componentType)
        {
            string name = SaveComponentAttribute.NameOf(componentType);
            if (typesByName.TryGetValue(name, out Type registered) && registered != componentType)
            {
                throw new InvalidOperationException(
                    $"Save component name \"{name}\" is taken by {registered.FullName}; {componentType.FullName} needs another.");
            }

            typesByName[name] = componentType;
        }

        public static string NameOf(Type componentType)
        {
            return SaveComponentAttribute.NameOf(componentType);
        }

        /// <summary>
        /// The registered type of a component name, or null.
        /// </summary>
        public static Type TypeOf(string name)
        {
            typesByName.TryGetValue(name, out Type type);
            return type;
        }
    }
}
