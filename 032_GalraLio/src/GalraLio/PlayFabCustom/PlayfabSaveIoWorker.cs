/*
 * Stores save bytes as Base64 text in PlayFab user data under a single key, with throttled
 * uploads. Write always replaces the pending bytes. If the last upload is older than the gap, it
 * uploads at once; otherwise it schedules one upload for the earliest allowed time through the
 * injected scheduler. Later writes in that window only replace the pending bytes, which the
 * scheduled upload then sends. Read ignores its key and returns null when nothing is stored.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.Shared.Core;
using UnityEngine;

namespace GalraLio.PlayFabCustom
{
    public class PlayfabSaveIoWorker : ISaveIoWorker
    {
        private const int UpdatesPer15SecondsLimit = 10;
        private const int UpdatesPer5MinutesLimit = 150;
        private const int UpdatesPerHourLimit = 3600;
        private const string SaveKey = "Save";
        
        private TimeSpan betweenSaves;
        private DateTime lastSave;

        [Inject]
        public IScheduler Scheduler { get; set; }
        
        [PostConstruct]
        public void Prepare()
        {
            float allowedNumberPer15Seconds = 1.5f;
            float allowedNumberPer5Minutes = 2.0f;
            float allowedNumberPerHour = 1.0f;

            float minSecondsBetweenSaves = Mathf.Max(allowedNumberPer15Seconds, allowedNumberPer5Minutes,
                allowedNumberPerHour);

            // The largest of 1.5, 2 and 1 is 2; doubling it gives a 4-second gap between uploads.
            betweenSaves = TimeSpan.FromSeconds(minSecondsBetweenSaves * 2f /*just in case*/);

            Debug.Log($"Chosen delay between PlayFab saves: {betweenSaves}");
        }

        public async Task<byte[]> Read(string key = null)
        {
            var result = await PlayFabAsync.GetUserData(SaveKey);
            if (!result.Data.ContainsKey(SaveKey))
            {
                return null;
            }
            
            return Convert.FromBase64String(result.Data[SaveKey].Value);
        }
        
        ScheduledAction action;
        byte[] pendingData;

        public async Task<bool> Write(string key, byte[] data)
        {
            DateTime now = DateTime.UtcNow;
            pendingData = data;

            // lastSave starts at the default DateTime, so the first write always uploads
            // immediately.
            var nextSaveTime = lastSave + betweenSaves;
            if (nextSaveTime < now)
            {
                NextSave();
                return true;
            }

            // An upload is already scheduled and will send the bytes just stored in pendingData;
            // false means no new upload was arranged.
            if (action != null)
            {
                return false;
            }
            
            action = Scheduler.ScheduleTo(nextSaveTime, NextSave);

            return true;
        }

        /// <summary>
        /// Nothing awaits this async void method, so upload errors are caught and logged here.
        /// lastSave is stamped before the upload starts, so the gap is counted from each attempt.
        /// Clearing action lets the next delayed write schedule again.
        /// </summary>
        private async void NextSave()
        {
            lastSave = DateTime.UtcNow;
            action?.Cancel();
            action = null;
            
            try
            {
                await PlayFabAsync.UpdateUserData(new Dictionary<string, string>()
                {
                    [SaveKey] = Convert.ToBase64String(pendingData)
                });
            }
            catch (PlayFabException e)
            {
                Debug.LogError($"Error occured during upload to PLayFab: {e.Error} : {e}");
            }
            catch (PlayFab.PlayFabException e)
            {
                Debug.LogError($"Error occured during upload to PLayFab: {e}");
            }
        }
    }
}
