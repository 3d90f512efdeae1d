using System;
using System.Reflection;

namespace GalraLio.Shared.Saves.Data.Components
{
    /// <summary>
    /// Names the key a save component is stored under; renaming it orphans existing saves.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, Inherited = false)]
    public class SaveComponentAttribute : Attribute
    {
        public string Name { get; }

        public SaveComponentAttribute(string name)
        {
            Name = name;
        }

        /// <summary>
        /// The attribute's name, or the type's own name when the type carries none.
        /// </summary>
        public static string NameOf(Type componentType)
        {
            var attribute = componentType.GetCustomAttribute<SaveComponentAttribute>();
            return string.IsNullOrEmpty(attribute?.Name) ? componentType.Name : attribute.Name;
        }
    }
}
