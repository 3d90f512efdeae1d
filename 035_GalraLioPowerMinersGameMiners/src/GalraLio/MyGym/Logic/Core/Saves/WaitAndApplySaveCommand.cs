/*
 * Holds the command open across an asynchronous wait for the save, applies it to the current
 * saveables at the current UTC time, then ends by Release or, on any exception, by Fail.
 */
using System;
using Fenradex.Core.Time;
using GalraLio.PowerMiners.Game.Saves;
using strange.extensions.command.impl;
using UnityEngine;

namespace GalraLio.MyGym.Logic.Core.Saves
{
    /// <summary>
    /// Waits until the start-up branch has set a save, then loads it into the running saveables.
    /// </summary>
    public class WaitAndApplySaveCommand : Command
    {
        [Inject] public SaveHolder SaveHolder { get; set; }
        [Inject] public ISaveablesProvider SaveablesProvider { get; set; }
        [Inject] public IDateTime Clock { get; set; }

        public override async void Execute()
        {
            // Retain before the first await keeps the command from finishing when Execute returns
            // at the await.
            Retain();
            try
            {
                await SaveHolder.WaitForSave();
                SaveHolder.Apply(SaveablesProvider.Saveables, Clock.UtcNow);
            }
            catch (Exception e)
            {
                Debug.LogError($"Applying the save failed: {e}");
                Fail();
                return;
            }
            Release();
        }
    }
}
