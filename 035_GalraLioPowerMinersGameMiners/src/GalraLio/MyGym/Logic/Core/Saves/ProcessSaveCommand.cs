/*
 * Runs as an asynchronous step of a command sequence: Retain keeps the sequence waiting, Release
 * lets it go on once SaveHolder has the chosen save, and an exception thrown outside the reads
 * makes it Fail instead. Read never throws: a timeout or any read or deserialize error gives null,
 * which Choose treats as no save from that source.
 */
using System;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves.Data;
using GalraLio.PowerMiners.Game.Flow;
using GalraLio.PowerMiners.Game.Saves.Data;
using GalraLio.PowerMiners.Logic.Core.Saves.Conflicts;
using GalraLio.Shared.Saves.Data;
using PlayFab;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Usual start-up: reads the local save and, when logged in, the online one, lets the
    /// conflict solver choose between them, and hands the choice to SaveHolder. With neither
    /// save readable the player starts from InitialSaveData.
    /// </summary>
    public class ProcessSaveCommand : Command
    {
        /// <summary>
        /// Applies to both the local and the online read in Read.
        /// </summary>
        private static readonly TimeSpan OnlineReadTimeout = TimeSpan.FromSeconds(10);

        [Inject(SaveOrigin.Local)] public ISaveIoWorker LocalWorker { get; set; }
        [Inject(SaveOrigin.Remote)] public ISaveIoWorker OnlineWorker { get; set; }
        [Inject] public IAutoConflictSolver ConflictSolver { get; set; }
        [Inject] public SaveHolder SaveHolder { get; set; }

        public override async void Execute()
        {
            Retain();
            try
            {
                SaveModel local = await Read(LocalWorker, "local");
                // When not logged in the online read is skipped and online counts as missing.
                SaveModel online = PlayFabClientAPI.IsClientLoggedIn() ? await Read(OnlineWorker, "online") : null;
                SaveHolder.SetSave(Choose(local, online));
            }
            catch (Exception e)
            {
                // Fail stops the sequence, and the return skips Release so the command is not
                // released after failing.
                Debug.LogError($"Save processing failed: {e}");
                Fail();
                return;
            }
            Release();
        }

        private SaveModel Choose(SaveModel local, SaveModel online)
        {
            if (local == null && online == null)
            {
                Debug.Log("No save found; starting a new game.");
                return new InitialSaveData();
            }

            // With exactly one save readable, that one is used without the conflict solver.
            if (local == null || online == null)
            {
                return local ?? online;
            }

            return ConflictSolver.Solve(local, online);
        }

        private static async Task<SaveModel> Read(ISaveIoWorker worker, string origin)
        {
            try
            {
                Task<byte[]> read = worker.Read(SaveHolder.SaveKey);
                // When the delay wins, the read is given up as null, though its task is not
                // cancelled.
                if (await Task.WhenAny(read, Task.Delay(OnlineReadTimeout)) != read)
                {
                    Debug.LogWarning($"Reading the {origin} save timed out.");
                    return null;
                }

                return SaveSerializer.Deserialize(await read);
            }
            catch (Exception e)
            {
                Debug.LogWarning($"The {origin} save could not be read: {e.Message}");
                return null;
            }
        }
    }
}
