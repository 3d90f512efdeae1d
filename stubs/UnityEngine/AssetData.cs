// Plain stand-in for the Unity engine: the serialized content of a ScriptableObject asset. Where Unity keeps
// an asset's fields in the asset file, the stand-in reads them from a JSON file at the asset's path in
// Resources/ (same field names; a reference to another asset is that asset's name, loaded through Resources).
using System;
using System.IO;
using Newtonsoft.Json;

namespace UnityEngine
{
    internal static class AssetData
    {
        private static readonly JsonSerializerSettings settings = new JsonSerializerSettings
        {
            Converters = { new AssetReferenceConverter() }
        };

        /// <summary>Fills the asset's fields from the file, when there is one; returns the asset.</summary>
        public static Object Fill(Object asset, string file)
        {
            if (asset is ScriptableObject && file != null)
                JsonConvert.PopulateObject(File.ReadAllText(file), asset, settings);
            return asset;
        }

        private sealed class AssetReferenceConverter : JsonConverter
        {
            public override bool CanConvert(Type objectType) { return typeof(Object).IsAssignableFrom(objectType); }

            public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
            {
                return reader.TokenType == JsonToken.String ? Resources.Load((string)reader.Value, objectType) : null;
            }

            public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
            {
                writer.WriteValue(((Object)value).name);
            }
        }
    }
}
