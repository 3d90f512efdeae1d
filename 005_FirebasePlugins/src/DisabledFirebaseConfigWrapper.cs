/*
 * Implements the config service with no backing store. Init completes at once, fetching fails,
 * applying reports false, key lookup yields nothing, value lookup throws, and logged exceptions
 * are dropped.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraLio.Data.RemoteConfiguration;

namespace Firebase.Plugins
{
    public class DisabledFirebaseConfigWrapper : IConfigServiceWrapper
    {
        public Task Init()
        {
            // Returns an already completed task, so a caller that awaits it directly
            // continues at once.
            return Task.CompletedTask;
        }

        public Task FetchAsync()
        {
            // The exception goes into a faulted task rather than being thrown here, so it surfaces
            // only when the caller awaits or inspects the task.
            return Task.FromException(new Exception("Nope"));
        }

        public bool ApplyFetched()
        {
            return false;
        }

        public IEnumerable<string> GetKeys(string configNamespace)
        {
            return new string[0];
        }

        public IConfigValueWrapper GetValue(string key, string configNamespace)
        {
            throw new KeyNotFoundException();
        }

        public void LogException(Exception exception)
        {
        }
    }
}
