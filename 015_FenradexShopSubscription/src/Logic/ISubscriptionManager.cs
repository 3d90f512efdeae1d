/*
 * Contract that other parts of the game use to query subscription state, its history and any
 * pending gem reward, to claim that reward and to initialise the manager.
 */
using System;
using System.Collections.Generic;
using Fenradex.Shop.Subscription.Domain;

namespace Fenradex.Shop.Subscription.Logic
{
    public interface ISubscriptionManager
    {
        bool IsEnabled { get; }
        
        bool IsActive { get; }
        
        DateTime? ExpireDate { get; }
        
        SubscriptionStoreItem SubscriptionItem { get; }

        void TryClaimReward();
        
        int? GemReward { get; }
        
        IList<SubscriptionHistoryData> History { get; }

        void Init();
    }
}
