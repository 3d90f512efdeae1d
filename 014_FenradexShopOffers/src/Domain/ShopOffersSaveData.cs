/*
 * Saved shop offer state, from which the current offers and their purchase counts can be rebuilt
 * after a restart.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.Shop.Offers.Domain
{
    [SaveComponent("ShopOffer")]
    public sealed class ShopOffersSaveData : IComponentSave
    {
        public DateTime EndTime { get; set; }
        public int GenerationSeed { get; set; }
        public Dictionary<string, int> BoughtItems { get; set; }
    }
}
