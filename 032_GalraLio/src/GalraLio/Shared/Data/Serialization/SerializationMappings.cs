using System.Collections.Generic;

namespace GalraLio.Shared.Data.Serialization
{
    /// <summary>
    /// The short type names installers register for saves and configs ("$type" values).
    /// </summary>
    public static class SerializationMappings
    {
        public static readonly List<SerializationTypeMapping> saveGameTypeMapping = new List<SerializationTypeMapping>();
    }
}
