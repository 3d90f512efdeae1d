// Plain stand-in for Firebase Remote Config (Firebase.RemoteConfig, the static API the game calls):
// a fetch reads the local settings file Resources/FirebaseRemoteConfig.json ({"key": value, ...}) when it
// exists (else nothing is fetched), activation makes the fetched values current, and a key without a
// current value answers the default set by the game (SetDefaults), else a static empty value.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Firebase.RemoteConfig
{
    /// <summary>
    /// FetchAsync ignores its cache expiration and reads the file synchronously, so its task is
    /// already complete when returned and no request reaches Firebase. Settings, including
    /// developer mode, changes nothing. A missing file is not a failure: the status becomes Success
    /// with no keys, and activating that fetch replaces every earlier remote value with none, so
    /// GetValue falls back to the defaults. Only a file that cannot be read or parsed sets Failure,
    /// and then FetchAsync returns a faulted task.
    /// </summary>
    public enum ValueSource
    {
        StaticValue,
        DefaultValue,
        RemoteValue
    }

    public enum LastFetchStatus
    {
        Success,
        Failure,
        Pending
    }

    public struct ConfigValue
    {
        private static readonly string[] TrueWords = { "1", "true", "t", "yes", "y", "on" };
        private static readonly string[] FalseWords = { "0", "false", "f", "no", "n", "off", "" };

        private readonly byte[] data;

        internal ConfigValue(string value, ValueSource source)
        {
            data = Encoding.UTF8.GetBytes(value ?? string.Empty);
            Source = source;
        }

        public ValueSource Source { get; }

        public IEnumerable<byte> ByteArrayValue => data ?? new byte[0];

        public string StringValue => data == null ? string.Empty : Encoding.UTF8.GetString(data);

        public long LongValue => long.Parse(StringValue.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture);

        public double DoubleValue => double.Parse(StringValue.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);

        public bool BooleanValue
        {
            get
            {
                string text = StringValue.Trim().ToLowerInvariant();
                if (TrueWords.Contains(text))
                {
                    return true;
                }
                if (FalseWords.Contains(text))
                {
                    return false;
                }
                throw new FormatException("ConfigValue '" + StringValue + "' is not a boolean value");
            }
        }
    }

    public sealed class ConfigSettings
    {
        public bool IsDeveloperMode { get; set; }
    }

    public sealed class ConfigInfo
    {
        public DateTime FetchTime { get; internal set; }
        public LastFetchStatus LastFetchStatus { get; internal set; }
    }

    public static class FirebaseRemoteConfig
    {
        public const string SettingsFileName = "FirebaseRemoteConfig.json";

        private static readonly object gate = new object();
        private static Dictionary<string, string> defaults = new Dictionary<string, string>();
        private static Dictionary<string, string> active = new Dictionary<string, string>();
        private static Dictionary<string, string> fetched;
        private static readonly ConfigInfo info = new ConfigInfo { LastFetchStatus = LastFetchStatus.Pending };

        public static ConfigSettings Settings { get; set; } = new ConfigSettings();

        public static ConfigInfo Info => info;

        public static IEnumerable<string> Keys
        {
            get { lock (gate) return active.Keys.Union(defaults.Keys).ToList(); }
        }

        public static void SetDefaults(IDictionary<string, object> values)
        {
            lock (gate)
            {
                defaults = (values ?? new Dictionary<string, object>())
                    .ToDictionary(pair => pair.Key, pair => ToText(pair.Value));
            }
        }

        public static Task FetchAsync()
        {
            return FetchAsync(TimeSpan.FromHours(12));
        }

        public static Task FetchAsync(TimeSpan cacheExpiration)
        {
            try
            {
                var values = ReadSettingsFile();
                lock (gate)
                {
                    fetched = values ?? new Dictionary<string, string>();
                    info.FetchTime = DateTime.UtcNow;
                    info.LastFetchStatus = LastFetchStatus.Success;
                }
                return Task.CompletedTask;
            }
            catch (Exception e)
            {
                lock (gate)
                {
                    info.LastFetchStatus = LastFetchStatus.Failure;
                }
                return Task.FromException(e);
            }
        }

        public static bool ActivateFetched()
        {
            lock (gate)
            {
                if (fetched == null)
                {
                    return false;
                }
                active = fetched;
                fetched = null;
                return true;
            }
        }

        public static ConfigValue GetValue(string key)
        {
            lock (gate)
            {
                if (key != null && active.TryGetValue(key, out var remote))
                {
                    return new ConfigValue(remote, ValueSource.RemoteValue);
                }
                if (key != null && defaults.TryGetValue(key, out var byDefault))
                {
                    return new ConfigValue(byDefault, ValueSource.DefaultValue);
                }
                return new ConfigValue(string.Empty, ValueSource.StaticValue);
            }
        }

        public static IEnumerable<string> GetKeysByPrefix(string prefix)
        {
            lock (gate)
            {
                return active.Keys.Union(defaults.Keys)
                    .Where(key => string.IsNullOrEmpty(prefix) || key.StartsWith(prefix, StringComparison.Ordinal))
                    .ToList();
            }
        }

        private static Dictionary<string, string> ReadSettingsFile()
        {
            var candidates = new[]
            {
                Path.Combine(AppContext.BaseDirectory, "Resources", SettingsFileName),
                Path.Combine(Directory.GetCurrentDirectory(), "Resources", SettingsFileName)
            };
            var path = candidates.FirstOrDefault(File.Exists);
            if (path == null)
            {
                return null;
            }
            var result = new Dictionary<string, string>();
            foreach (var property in JObject.Parse(File.ReadAllText(path)).Properties())
            {
                result[property.Name] = property.Value.Type == JTokenType.String
                    ? (string) property.Value
                    : property.Value.ToString(Formatting.None);
            }
            return result;
        }

        private static string ToText(object value)
        {
            switch (value)
            {
                case null:
                    return string.Empty;
                case string text:
                    return text;
                case bool flag:
                    return flag ? "true" : "false";
                case IFormattable formattable:
                    return formattable.ToString(null, CultureInfo.InvariantCulture);
                case IEnumerable<byte> bytes:
                    return Encoding.UTF8.GetString(bytes.ToArray());
                default:
                    return JsonConvert.SerializeObject(value);
            }
        }
    }
}
