/*
 * Writes a SaveModel as compact UTF-8 JSON and reads it back, building a fresh Newtonsoft
 * serializer from CreateSettings on each call so that components and their polymorphic members use
 * the same type names, enum names and UTC dates both ways. Serialize writes each non-null
 * component under its dictionary key. Deserialize asks SaveInjector for the type of each key, so a
 * key must be registered before a save holding it is loaded.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.Shared.Data.Serialization;
using GalraLio.Shared.Saves.Data.Components;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalraLio.Shared.Saves.Data
{
    /// <summary>
    /// Turns a SaveModel into UTF-8 JSON and back:
    /// {"version":1,"saveTime":"...","components":{"Wallet":{...},"Mines":{...}}}.
    /// Each component is read with the type SaveInjector registered for its name; polymorphic
    /// members carry "$type" names resolved through the registered type mappings.
    /// </summary>
    public static class SaveSerializer
    {
        private const string VersionKey = "version";
        private const string SaveTimeKey = "saveTime";
        private const string ComponentsKey = "components";

        public static byte[] Serialize(SaveModel model)
        {
            JsonSerializer serializer = CreateSerializer();
            var components = new JObject();
            // Null components are left out, so loading that save leaves their key absent from
            // Components.
            foreach (KeyValuePair<string, IComponentSave> pair in model.Components.Where(p => p.Value != null))
            {
                components[pair.Key] = JObject.FromObject(pair.Value, serializer);
            }

            var root = new JObject
            {
                [VersionKey] = model.Version,
                [SaveTimeKey] = model.SaveTime.ToUniversalTime(),
                [ComponentsKey] = components
            };
            return Encoding.UTF8.GetBytes(root.ToString(Formatting.None));
        }

        /// <summary>
        /// Null for empty data. Components of unknown names are skipped; a component that fails
        /// to read is left out, so its saveable starts as new.
        /// </summary>
        public static SaveModel Deserialize(byte[] data)
        {
            if (data == null || data.Length == 0)
            {
                return null;
            }

            JsonSerializer serializer = CreateSerializer();
            JObject root;
            // DateParseHandling.None keeps saveTime as the written text instead of a JSON date
            // token, so the parse below sees it unchanged.
            using (var reader = new JsonTextReader(new System.IO.StringReader(Encoding.UTF8.GetString(data))) {DateParseHandling = DateParseHandling.None})
            {
                root = JObject.Load(reader);
            }

            var model = new SaveModel
            {
                Version = root.Value<int?>(VersionKey) ?? SaveModel.CurrentVersion,
                SaveTime = DateTime.Parse(root.Value<string>(SaveTimeKey), System.Globalization.CultureInfo.InvariantCulture,
                    System.Globalization.DateTimeStyles.AdjustToUniversal | System.Globalization.DateTimeStyles.AssumeUniversal)
            };

            // Without a components object, the model is returned with no components.
            if (root[ComponentsKey] is JObject components)
            {
                foreach (JProperty property in components.Properties())
                {
                    Type type = SaveInjector.TypeOf(property.Name);
                    if (type == null)
                    {
                        Debug.LogWarning($"Save component \"{property.Name}\" is not registered; skipped.");
                        continue;
                    }

                    try
                    {
                        // Only a JsonException is caught and logged; any other exception from this
                        // read leaves Deserialize.
                        model.Components[property.Name] = (IComponentSave) property.Value.ToObject(type, serializer);
                    }
                    catch (JsonException e)
                    {
                        Debug.LogError($"Save component \"{property.Name}\" could not be read: {e.Message}");
                    }
                }
            }

            return model;
        }

        public static JsonSerializerSettings CreateSettings()
        {
            // TypeNameHandling.Auto writes $type only where a value's type differs from its
            // declared type, and the binder, given the default binder and saveGameTypeMapping,
            // resolves those names.
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = TypeNameHandling.Auto,
                TypeNameAssemblyFormatHandling = TypeNameAssemblyFormatHandling.Simple,
                NullValueHandling = NullValueHandling.Ignore,
                DateTimeZoneHandling = DateTimeZoneHandling.Utc,
#pragma warning disable 618
                Binder = new SaveGameSerializationBinder(new Newtonsoft.Json.Serialization.DefaultSerializationBinder(),
                    SerializationMappings.saveGameTypeMapping.ToArray())
#pragma warning restore 618
            };
            // Enums are written by name, so renaming an enum member breaks reading older saves,
            // while reordering the members does not.
            settings.Converters.Add(new StringEnumConverter());
            return settings;
        }

        private static JsonSerializer CreateSerializer()
        {
            return JsonSerializer.Create(CreateSettings());
        }
    }
}
