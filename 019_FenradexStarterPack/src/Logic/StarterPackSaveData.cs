/*
 * Persisted starter pack state: the purchase and expiry flags, plus the end time of a running
 * offer.
 */
using System;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.StarterPack.Logic
{
  [SaveComponent("StarterPack")]
  public class StarterPackSaveData : IComponentSave
  {
    public bool IsBought { get; set; }
    public bool IsOutdated { get; set; }
    public DateTime? EndTime { get; set; }
  }
}
