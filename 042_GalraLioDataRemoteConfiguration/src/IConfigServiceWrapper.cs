using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// A source of config values (Firebase Remote Config, or the game's Resources). A value is
    /// the JSON text of the config under its key.
    /// </summary>
    public interface IConfigServiceWrapper
    {
        Task Init();

        Task FetchAsync();

        /// <summary>
        /// Makes the fetched values the ones GetKeys and GetValue return.
        /// </summary>
        bool ApplyFetched();

        /// <summary>
        /// The keys starting with configNamespace (all keys for an empty one).
        /// </summary>
        IEnumerable<string> GetKeys(string configNamespace);

        IConfigValueWrapper GetValue(string key, string configNamespace);
    }
}
