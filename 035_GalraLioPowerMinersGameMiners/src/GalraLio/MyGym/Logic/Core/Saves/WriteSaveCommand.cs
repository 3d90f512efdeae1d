/*
 * Serializes the save once, writes the bytes locally, then online when a PlayFab client is logged
 * in, and holds the command open until both attempts end.
 */
using System;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.Shared.Saves.Data;
using PlayFab;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Runs on SaveReady: writes the save to the local file, and to the player's online data
    /// when logged in to PlayFab.
    /// </summary>
    public class WriteSaveCommand : Command
    {
        [Inject] public SaveModel Save { get; set; }
        [Inject] public SaveType SaveType { get; set; }
        [Inject(SaveOrigin.Local)] public ISaveIoWorker LocalWorker { get; set; }
        [Inject(SaveOrigin.Remote)] public ISaveIoWorker OnlineWorker { get; set; }

        public override async void Execute()
        {
            // Both writes get the same bytes under the same SaveKey.
            byte[] data = SaveSerializer.Serialize(Save);
            Retain();
            try
            {
                await LocalWorker.Write(SaveHolder.SaveKey, data);
            }
            catch (Exception e)
            {
                Debug.LogError($"Writing the local save ({SaveType}) failed: {e}");
            }

            // A separate try means a failed local write still lets the online write run; either
            // failure is only logged, so Release is always reached after Retain.
            try
            {
                if (PlayFabClientAPI.IsClientLoggedIn())
                {
                    await OnlineWorker.Write(SaveHolder.SaveKey, data);
                }
            }
            catch (Exception e)
            {
                Debug.LogWarning($"Writing the online save ({SaveType}) failed: {e.Message}");
            }
            Release();
        }
    }
}
