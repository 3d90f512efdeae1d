using System;

namespace GalraLio.Shared.Data.Serialization
{
    /// <summary>
    /// A type name written in saves and configs ("$type") and the type it stands for.
    /// </summary>
    public class SerializationTypeMapping
    {
        public readonly string assemblyName;
        public readonly string typeName;
        public readonly Type type;

        public SerializationTypeMapping(string assemblyName, string typeName, Type type)
        {
            this.assemblyName = assemblyName;
            this.typeName = typeName;
            this.type = type;
        }
    }
}
