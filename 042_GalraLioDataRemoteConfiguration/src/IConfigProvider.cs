using System.Collections.Generic;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Read access to config values: the JSON text under each key.
    /// </summary>
    public interface IConfigProvider
    {
        IEnumerable<string> Keys { get; }

        bool TryGetValue(string key, out string value);
    }
}
