using System;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.PowerMiners.Game.Flow;
using PlayFab;
using strange.extensions.command.impl;
using UnityEngine;

namespace LanvoVel.Helsinki.Strange.Commands.Flow
{
    /// <summary>
    /// Last step of the start and of a complete reload. A player with a save, local or online,
    /// goes through PerformUsualStartup; one with neither through PerformInitialStartup. The
    /// online save is asked for only when there is no local one and the player is logged in.
    /// </summary>
    public class ChooseStartUpTypeCommand : Command
    {
        private static readonly TimeSpan ReadTimeout = TimeSpan.FromSeconds(10);

        [Inject(SaveOrigin.Local)]
        public ISaveIoWorker LocalSaveWorker { get; set; }

        [Inject(SaveOrigin.Remote)]
        public ISaveIoWorker RemoteSaveWorker { get; set; }

        [Inject]
        public PerformInitialStartup PerformInitialStartup { get; set; }

        [Inject]
        public PerformUsualStartup PerformUsualStartup { get; set; }

        public override async void Execute()
        {
            Retain();

            bool hasSave = await HasSave(LocalSaveWorker, "local")
                           || PlayFabClientAPI.IsClientLoggedIn() && await HasSave(RemoteSaveWorker, "online");

            Debug.Log(hasSave ? "Save found: usual startup." : "No save found: initial startup.");

            try
            {
                if (hasSave)
                    PerformUsualStartup.Dispatch();
                else
                    PerformInitialStartup.Dispatch();
            }
            finally
            {
                Release();
            }
        }

        /// <summary>
        /// A save that cannot be read in time (no connection, say) counts as absent, so the start
        /// goes on; the reason is logged.
        /// </summary>
        private static async Task<bool> HasSave(ISaveIoWorker worker, string origin)
        {
            try
            {
                Task<byte[]> read = worker.Read(SaveHolder.SaveKey);
                if (await Task.WhenAny(read, Task.Delay(ReadTimeout)) != read)
                {
                    Debug.LogWarning($"Reading the {origin} save timed out, counted as absent.");
                    return false;
                }

                byte[] data = await read;
                return data != null && data.Length > 0;
            }
            catch (Exception e)
            {
                Debug.LogWarning($"The {origin} save could not be read, counted as absent: {e.Message}");
                return false;
            }
        }
    }
}
