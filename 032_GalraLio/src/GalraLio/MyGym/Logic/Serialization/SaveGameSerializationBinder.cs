/*
 * Maps type names read from JSON to types through a table of assembly and type name pairs,
 * consulted before a parent binder handles anything not listed. Writing names is left entirely to
 * the parent binder.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using GalraLio.Shared.Data.Serialization;

namespace GalraLio.MyGym.Logic.Serialization
{
    public class SaveGameSerializationBinder : SerializationBinder
    {
        private readonly Dictionary<TypeNameKey, Type> typeNameToTypeMap;
        private readonly SerializationBinder parentBinder;

        public SaveGameSerializationBinder(SerializationBinder parentBinder, SerializationTypeMapping[] readTypeMapping)
        {
            this.parentBinder = parentBinder;
            this.typeNameToTypeMap = new Dictionary<TypeNameKey, Type>(readTypeMapping.Length);
            foreach (var typeMapping in readTypeMapping)
            {
                // Indexer assignment lets a later entry for the same name pair replace an earlier
                // one instead of throwing.
                typeNameToTypeMap[new TypeNameKey(typeMapping.assemblyName, typeMapping.typeName)] = typeMapping.type;
            }
        }

        public override Type BindToType(string assemblyName, string typeName)
        {
            Type result;
            // A missing assembly name is looked up as an empty string, so table entries with an
            // empty assembly match type names written without one.
            if (typeNameToTypeMap.TryGetValue(new TypeNameKey(assemblyName ?? string.Empty, typeName), out result))
            {
                return result;
            }
            return parentBinder.BindToType(assemblyName, typeName);
        }

        public override void BindToName(Type serializedType, out string assemblyName, out string typeName)
        {
            parentBinder.BindToName(serializedType, out assemblyName, out typeName);
        }

        /// <summary>
        /// Value key for the lookup; its own Equals and GetHashCode give name-based comparison.
        /// </summary>
        internal struct TypeNameKey
        {
            internal readonly string AssemblyName;
            internal readonly string TypeName;

            public TypeNameKey(string assemblyName, string typeName)
            {
                AssemblyName = assemblyName;
                TypeName = typeName;
            }


            /// <summary>
            /// XOR of both hashes, with null counting as zero. Equality below compares both names
            /// as ordinal strings.
            /// </summary>
            public override int GetHashCode()
            {
                return (AssemblyName != null ? AssemblyName.GetHashCode() : 0) ^ 
                    (TypeName != null ? TypeName.GetHashCode() : 0);
            }

            public override bool Equals(object obj)
            {
                if (!(obj is TypeNameKey)) return false;


                return Equals((TypeNameKey) obj);
            }

            public bool Equals(TypeNameKey other)
            {
                return AssemblyName == other.AssemblyName && TypeName == other.TypeName;
            }
        }
    }
}
