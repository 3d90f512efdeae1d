/*
 * Persisted shop state: purchase counts by item id, starting empty for a fresh save.
 */
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.Core.Shop
{
    [SaveComponent("Shop")]
    public class ShopSaveData : IComponentSave
    {
        public IDictionary<string, int> PurchasedItems { get; set; } = new Dictionary<string, int>();
    }
}
