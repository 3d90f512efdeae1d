using System;
using System.Threading.Tasks;
using GalraLio.Core.PlatformSpecific;
using GalraLio.PlayFabCustom;
using GalraLio.Shared.Core;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using PlayFab;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Technical
{
    /// <summary>
    /// Compares the application version with the supported versions kept in the title data under
    /// "SupportedVersion" ({"Minimal": "1.0.0", "Required": "1.2.0"}). Below Minimal the store page
    /// opens and the start stops; below Required an update is advised and the start goes on. Without
    /// that entry, when not logged in, or when it cannot be read, the check is skipped.
    /// </summary>
    public class CheckForUpdatesCommand : Command
    {
        private const string SupportedVersionKey = "SupportedVersion";
        private static readonly TimeSpan RequestTimeout = TimeSpan.FromSeconds(10);

        [Inject]
        public IStoreOpener StoreOpener { get; set; }

        public override async void Execute()
        {
            Retain();

            SupportedVersion? supported = null;
            try
            {
                supported = await LoadSupportedVersion();
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Supported versions could not be read, the update check is skipped: {e.Message}");
            }

            Version current;
            if (supported == null || !Version.TryParse(Application.version, out current))
            {
                Release();
                return;
            }

            if (supported.Value.Minimal != null && IsBelow(current, supported.Value.Minimal))
            {
                Debug.LogError($"Version {current} is below the minimal supported {supported.Value.Minimal}: the start stops and the store opens for the update.");
                StoreOpener.OpenStore();
                Fail();
                return;
            }

            if (supported.Value.Required != null && IsBelow(current, supported.Value.Required))
            {
                Debug.LogWarning($"Version {current} is below the required {supported.Value.Required}: an update is advised.");
            }

            Release();
        }

        /// <summary>
        /// Missing parts count as 0, so 1.2 and 1.2.0 are the same version.
        /// </summary>
        private static bool IsBelow(Version version, Version other) => Full(version) < Full(other);

        private static Version Full(Version v) =>
            new Version(v.Major, v.Minor, Math.Max(v.Build, 0), Math.Max(v.Revision, 0));

        private static async Task<SupportedVersion?> LoadSupportedVersion()
        {
            if (!PlayFabClientAPI.IsClientLoggedIn())
            {
                Debug.Log("Not logged in: the update check is skipped.");
                return null;
            }

            var request = PlayFabAsync.GetTitleData(SupportedVersionKey);
            if (await Task.WhenAny(request, Task.Delay(RequestTimeout)) != request)
            {
                throw new TimeoutException("no answer from the server");
            }

            var result = await request;

            string json = null;
            if (result?.Data == null || !result.Data.TryGetValue(SupportedVersionKey, out json) || string.IsNullOrEmpty(json))
            {
                return null;
            }

            return JsonConvert.DeserializeObject<SupportedVersion>(json, new VersionConverter());
        }
    }
}
