/*
 * Persisted progress: the last claim time, null before any claim, and the index of the next reward
 * slot.
 */
using System;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.DailyLogin.Domain
{
    [SaveComponent("DailyLogin")]
    public sealed class DailyLoginSaveData : IComponentSave
    {
        public DateTime? LastRewardDate { get; set; }
        public int LastRewardNumber { get; set; }
    }
}
