/*
 * JSON save shape for the offers component: a list under "offers", each entry pairing an offer's
 * descriptor ("info") with its state ("state"), used by Deserialize to rebuild offers.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.SpecialOffers;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.SpecialOffers.Logic
{
    
    [SaveComponent("SpecialOffers")]
    public class SpecialOffersSaveData : IComponentSave
    {
        [JsonProperty("offers")]
        public List<SpecialOfferSaveData> Offers { get; set; }
    }
    
    public class SpecialOfferSaveData
    {
        [JsonProperty("info")]
        public SpecialOfferDescriptor OfferDescriptor { get; set; }
        
        [JsonProperty("state")]
        public SpecialOfferState State { get; set; }
    }
}
