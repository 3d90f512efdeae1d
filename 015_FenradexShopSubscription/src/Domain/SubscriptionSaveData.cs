/*
 * Saved subscription state under the "Subscription" component key: the last reward claim time and
 * the list of recorded purchases.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace Fenradex.Shop.Subscription.Domain
{
    [SaveComponent("Subscription")]
    public class SubscriptionSaveData : IComponentSave
    {
        public DateTime? LastRewardDate { get; set; }
        
        public List<SubscriptionHistoryData> History { get; set; }
    }
}
