/*
 * Keeps two maps behind one lock, the defaults set by callers and the values from one fetch, and
 * answers each key from the fetched map first. StartFetching runs Fetch as a task that
 * initializes, fetches and applies through ServiceWrapper, then swaps in the new values. Wait and
 * WaitAsync let callers block on the end of that task or await it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using UnityEngine;

namespace GalraLio.Data.RemoteConfiguration.Firebase
{
    /// <summary>
    /// Fetches every value of its ServiceWrapper (Firebase Remote Config, or Resources) once,
    /// off the main thread's context, and serves them over the defaults. A failed fetch leaves
    /// the defaults alone.
    /// </summary>
    public class ConfigFetcher : IConfigFetcher
    {
        public IConfigServiceWrapper ServiceWrapper { get; set; }

        private readonly object sync = new object();
        private readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        /// <summary>
        /// Replaced as a whole after each fetch and never changed in place, so readers see either
        /// the old set or the new one.
        /// </summary>
        private Dictionary<string, string> fetched = new Dictionary<string, string>();
        private Task fetching;

        public bool IsFetched { get; private set; }

        public IEnumerable<string> Keys => GetAllConfigPairs().Keys;

        public void SetDefault(IDictionary<string, string> pairs)
        {
            lock (sync)
            {
                foreach (KeyValuePair<string, string> pair in pairs)
                {
                    defaults[pair.Key] = pair.Value;
                }
            }
        }

        public void StartFetching()
        {
            // A call while a fetch is running does nothing; a later call fetches again.
            if (fetching == null || fetching.IsCompleted)
            {
                IsFetched = false;
                fetching = Fetch();
            }
        }

        /// <summary>
        /// Fetch catches its own exceptions, so waiting does not throw for a failed fetch; before
        /// StartFetching it returns at once.
        /// </summary>
        public void Wait()
        {
            fetching?.Wait();
        }

        public Task WaitAsync()
        {
            return fetching ?? Task.CompletedTask;
        }

        public bool TryGetValue(string key, out string value)
        {
            lock (sync)
            {
                return fetched.TryGetValue(key, out value) || defaults.TryGetValue(key, out value);
            }
        }

        public Dictionary<string, string> GetAllConfigPairs()
        {
            lock (sync)
            {
                var pairs = new Dictionary<string, string>(defaults);
                foreach (KeyValuePair<string, string> pair in fetched)
                {
                    pairs[pair.Key] = pair.Value;
                }
                return pairs;
            }
        }

        private async Task Fetch()
        {
            try
            {
                // Null tasks from the wrapper count as already done.
                Task init = ServiceWrapper.Init();
                if (init != null)
                {
                    // ConfigureAwait(false) lets the steps after it run off Unity's main thread;
                    // the maps are therefore read and written under the lock.
                    await init.ConfigureAwait(false);
                }

                Task fetch = ServiceWrapper.FetchAsync();
                if (fetch != null)
                {
                    await fetch.ConfigureAwait(false);
                }

                ServiceWrapper.ApplyFetched();

                var values = new Dictionary<string, string>();
                foreach (string key in (ServiceWrapper.GetKeys(string.Empty) ?? Enumerable.Empty<string>()).ToList())
                {
                    string value = ServiceWrapper.GetValue(key, string.Empty)?.StringValue;
                    // Empty values are dropped, so those keys fall back to the defaults.
                    if (!string.IsNullOrEmpty(value))
                    {
                        values[key] = value;
                    }
                }

                lock (sync)
                {
                    fetched = values;
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Config fetch from {ServiceWrapper?.GetType().Name} failed, defaults are used: {e.Message}");
            }
            finally
            {
                // Set after a failure too: it means the fetch ended, not that it succeeded.
                IsFetched = true;
            }
        }
    }
}
