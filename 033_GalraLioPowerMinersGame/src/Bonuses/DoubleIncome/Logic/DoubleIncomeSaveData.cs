using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Game.Bonuses.DoubleIncome.Logic
{
    /// <summary>
    /// Saved under the "DoubleIncome" key: the mines where double income runs, with its window.
    /// </summary>
    [SaveComponent("DoubleIncome")]
    public class DoubleIncomeSaveData : IComponentSave
    {
        public List<DoubleIncomeMineData> Mines { get; set; } = new List<DoubleIncomeMineData>();
    }
}
