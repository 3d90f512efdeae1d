using System;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Fills every [ConfigJsonProperty] property of a config object, then runs its post
    /// processors. A property whose value is missing or unreadable is logged and left as it is;
    /// the object is post-processed only when all its properties were filled.
    /// </summary>
    public class ConfigTypeFiller
    {
        public ConfigPropertyFillerFactory FillerFactory { get; set; }

        public PostProcessorsFactory PostProcessorsFactory { get; set; }

        /// <summary>
        /// True when every property was filled and post-processing succeeded.
        /// </summary>
        public bool Fill(object configurable)
        {
            bool complete = true;
            var properties = configurable.GetType()
                .GetProperties(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic)
                .Select(property => new {Property = property, Attribute = property.GetCustomAttribute<ConfigJsonPropertyAttribute>(true)})
                .Where(p => p.Attribute != null);

            foreach (var entry in properties)
            {
                try
                {
                    FillerFactory.Create(entry.Property, entry.Attribute)(configurable);
                }
                catch (Exception e)
                {
                    complete = false;
                    Debug.LogError($"Config \"{entry.Attribute.Key}\" for {configurable.GetType().Name}.{entry.Property.Name} not applied: {e.Message}");
                }
            }

            if (!complete)
            {
                return false;
            }

            foreach (Action postProcess in PostProcessorsFactory.Create(configurable))
            {
                try
                {
                    postProcess();
                }
                catch (Exception e)
                {
                    Debug.LogError($"Post-processing {configurable.GetType().Name} failed: {e}");
                    return false;
                }
            }

            return true;
        }
    }
}
