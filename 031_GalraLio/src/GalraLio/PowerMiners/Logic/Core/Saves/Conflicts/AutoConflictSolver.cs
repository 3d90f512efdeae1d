using System;
using GalraLio.PowerMiners.Game.Saves.Data;
using UnityEngine;

namespace GalraLio.PowerMiners.Logic.Core.Saves.Conflicts
{
    /// <summary>
    /// Keeps the save whose meta (ISaveMetaExtractor) shows more progress; when both show the
    /// same progress, or a meta cannot be read, the later save wins (local on a tie).
    /// </summary>
    public class AutoConflictSolver : IAutoConflictSolver
    {
        [Inject] public ISaveMetaExtractor MetaExtractor { get; set; }

        public SaveModel Solve(SaveModel local, SaveModel remote)
        {
            if (local == null || remote == null)
            {
                return local ?? remote;
            }

            SaveMeta localMeta = TryGetMeta(local, "local");
            SaveMeta remoteMeta = TryGetMeta(remote, "remote");
            if (localMeta != null && remoteMeta != null)
            {
                CompareResult result = localMeta.CompareTo(remoteMeta);
                if (!result.AreEqual && result.BestOne != null)
                {
                    return result.BestOne == localMeta ? local : remote;
                }
            }
            else if (localMeta != null || remoteMeta != null)
            {
                // Only one save is readable enough to summarise: that one is kept.
                return localMeta != null ? local : remote;
            }

            return remote.SaveTime > local.SaveTime ? remote : local;
        }

        private SaveMeta TryGetMeta(SaveModel save, string origin)
        {
            try
            {
                return MetaExtractor.GetMeta(save);
            }
            catch (Exception e)
            {
                Debug.LogWarning($"No meta for the {origin} save: {e.Message}");
                return null;
            }
        }
    }
}
