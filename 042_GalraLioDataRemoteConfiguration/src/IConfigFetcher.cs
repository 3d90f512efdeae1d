using System.Collections.Generic;
using System.Threading.Tasks;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Fetches config values from one source. Until the fetch ends, and for keys the source
    /// lacks, the defaults given by SetDefault are served.
    /// </summary>
    public interface IConfigFetcher : IConfigProvider
    {
        bool IsFetched { get; }

        void StartFetching();

        /// <summary>
        /// Blocks until the fetch has ended.
        /// </summary>
        void Wait();

        Task WaitAsync();

        void SetDefault(IDictionary<string, string> pairs);

        /// <summary>
        /// Every key with its value: fetched values over defaults.
        /// </summary>
        Dictionary<string, string> GetAllConfigPairs();
    }
}
