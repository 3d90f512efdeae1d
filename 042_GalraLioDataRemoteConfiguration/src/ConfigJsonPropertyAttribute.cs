using System;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Fills the property from the config value under Key, parsed as JSON into the property's
    /// type. With IsMultiConfig the property is an array or list, gathered from the value under
    /// Key and the values under Key_1, Key_2, ... in that order; each value is one element or a
    /// JSON array of elements.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public class ConfigJsonPropertyAttribute : Attribute
    {
        public string Key { get; set; }

        public bool IsMultiConfig { get; set; }
    }
}
