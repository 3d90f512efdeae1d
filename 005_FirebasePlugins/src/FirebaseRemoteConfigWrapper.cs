/*
 * Connects the config service to Firebase Remote Config. Init checks Firebase dependencies,
 * FetchAsync downloads values and ApplyFetched activates them, so GetKeys and GetValue read the
 * activated set.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading.Tasks;
using Firebase;
using Firebase.InstanceId;
using Firebase.RemoteConfig;
using UnityEngine;
using GalraLio.Data.RemoteConfiguration;
using Debug = UnityEngine.Debug;

namespace Firebase.Plugins
{
    public class FirebaseRemoteConfigWrapper : IConfigServiceWrapper
    {
        public Task Init()
        {
            return FirebaseApp.CheckAndFixDependenciesAsync();
        }

        public virtual Task FetchAsync()
        {
            Debug.Log("FBRC FetchAsync called");
            // With a one-hour cache expiration, a fetch within an hour of the last successful one
            // reuses cached values instead of contacting the server.
            return FirebaseRemoteConfig.FetchAsync(GetCacheTime());
        }

        private TimeSpan GetCacheTime()
        {
            return TimeSpan.FromHours(1);
        }

        [Conditional("DEBUG")]
        private void SetDebugMode()
        {
            FirebaseRemoteConfig.Settings =
                new ConfigSettings {IsDeveloperMode = true};
            FirebaseInstanceId.DefaultInstance.GetTokenAsync().ContinueWith(
                task =>
                {
                    if (!task.IsCanceled && !task.IsFaulted && task.IsCompleted)
                        Debug.Log("Instance ID Token " + task.Result);
                });
        }

        public virtual bool ApplyFetched()
        {
            Debug.Log("FBRC ApplyFetched called");
            return FirebaseRemoteConfig.ActivateFetched();
        }

        public virtual IEnumerable<string> GetKeys(string configNamespace)
        {
            // The namespace acts as a key prefix; ToList runs the lookup once for both the log and
            // the return value.
            var result = FirebaseRemoteConfig.GetKeysByPrefix(configNamespace).ToList();
            // Joins keys with commas, e.g. ["a","b"] logs "a, b"; no keys logs an empty string.
            Debug.Log("Keys from FBRC: " + result.Aggregate("", (s, s1) => string.IsNullOrEmpty(s) ? s1 : s + ", " + s1));
            return result;
        }

        public virtual IConfigValueWrapper GetValue(string key, string configNamespace)
        {
            // The converter turns each "<NEWLINE>" marker into CRLF, e.g. "a<NEWLINE>b" becomes
            // "a\r\nb".
            return new ConfigValueWrapper(FirebaseRemoteConfig.GetValue(key), s => s.Replace("<NEWLINE>", "\r\n"));
        }
    }
}
