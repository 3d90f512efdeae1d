using System;
using LanvoVel.Player.Saves;
using Newtonsoft.Json;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Core.Strange.Commands.Startup
{
    /// <summary>
    /// Loads the device's LocallySavedData from PlayerPrefs, or creates it on the first run with
    /// a new player id (the custom id the PlayFab login uses) and marks the session as the
    /// first login.
    /// </summary>
    public class GetOrCreateLocalDataCommand : Command
    {
        public const string PrefsKey = "LocallySavedData";

        [Inject] public LocallySavedData LocallySavedData { get; set; }
        [Inject] public SessionData SessionData { get; set; }

        public override void Execute()
        {
            LocallySavedData stored = Load();
            if (stored != null && !string.IsNullOrEmpty(stored.LocalPlayerGuid))
            {
                LocallySavedData.LocalPlayerGuid = stored.LocalPlayerGuid;
                SessionData.FirstLogin = false;
                return;
            }

            LocallySavedData.LocalPlayerGuid = Guid.NewGuid().ToString("N");
            SessionData.FirstLogin = true;
            PlayerPrefs.SetString(PrefsKey, JsonConvert.SerializeObject(LocallySavedData));
            PlayerPrefs.Save();
        }

        private static LocallySavedData Load()
        {
            if (!PlayerPrefs.HasKey(PrefsKey))
            {
                return null;
            }

            try
            {
                return JsonConvert.DeserializeObject<LocallySavedData>(PlayerPrefs.GetString(PrefsKey));
            }
            catch (JsonException e)
            {
                Debug.LogWarning($"Local data unreadable, a new one is created: {e.Message}");
                return null;
            }
        }
    }
}
