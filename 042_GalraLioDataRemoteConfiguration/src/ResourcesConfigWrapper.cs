/*
 * Serves the config text asset shipped in Resources as a config source: FetchAsync parses it into
 * a pending map, and ApplyFetched makes that map the one GetKeys and GetValue read.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using UnityEngine;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// The configuration shipped with the game: the text asset Resources/Configs/GameConfig
    /// (GameConfig.json), one JSON object whose properties are the config keys. Each value is
    /// served as its JSON text, the same form remote values take.
    /// </summary>
    public class ResourcesConfigWrapper : IConfigServiceWrapper
    {
        public const string DefaultPath = "Configs/GameConfig";

        public string Path { get; set; } = DefaultPath;

        private Dictionary<string, string> loaded;
        private Dictionary<string, string> active = new Dictionary<string, string>();

        public Task Init()
        {
            return Task.CompletedTask;
        }

        public Task FetchAsync()
        {
            try
            {
                var asset = Resources.Load<TextAsset>(Path);
                if (asset == null || string.IsNullOrEmpty(asset.text))
                {
                    throw new FileNotFoundException($"No config text in Resources at \"{Path}\".");
                }

                // Each top-level value is kept as compact JSON; for {"Speed":3,"Name":"a"}, Speed
                // holds 3 and Name holds "a" with its quotes.
                loaded = JObject.Parse(asset.text).Properties()
                    .ToDictionary(property => property.Name, property => property.Value.ToString(Formatting.None));
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                // Failures come back as a faulted task rather than being thrown, so the caller
                // sees them when awaiting.
                return Task.FromException(e);
            }
        }

        public bool ApplyFetched()
        {
            if (loaded == null)
            {
                return false;
            }

            active = loaded;
            // Cleared so that a second ApplyFetched without a new load returns false and keeps the
            // active map.
            loaded = null;
            return true;
        }

        public IEnumerable<string> GetKeys(string configNamespace)
        {
            // A null namespace matches every key.
            return active.Keys.Where(key => key.StartsWith(configNamespace ?? string.Empty, StringComparison.Ordinal)).ToList();
        }

        public IConfigValueWrapper GetValue(string key, string configNamespace)
        {
            // Null for an unknown key.
            return active.TryGetValue(key, out string value) ? new ConfigValueWrapper(value) : null;
        }
    }
}
