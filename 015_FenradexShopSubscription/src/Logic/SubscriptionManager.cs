/*
 * Manages a store-bought subscription: it supplies the store item, validates purchase receipts,
 * records each accepted purchase in a history, grants periodic gem rewards while active and
 * applies temporary game-parameter boosts. A purchase is handled on the main thread and either
 * starts a new period or extends the current one. The last reward time and the history are saved,
 * and on load the newest history entry restores the expiry, the boosts and the deactivation timer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Fenradex.Shop.Subscription.Configs;
using Fenradex.Shop.Subscription.Domain;
using GalraLio.Core.Shop.Store;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game;
using GalraLio.PowerMiners.Game.Bonuses.General.Tags;
using GalraLio.PowerMiners.Game.Logic;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Core;
using GalraLio.Shared.Data;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using UnityEngine;

namespace Fenradex.Shop.Subscription.Logic
{
    internal sealed class SubscriptionManager : SaveableComponent<SubscriptionSaveData>, IStoreItemProvider,
        ISubscriptionManager
    {
        #region Dependencies

        [Inject]
        public SubscriptionConfig Config { private get; set; }

        [Inject]
        public IInAppStore Store { private get; set; }

        [Inject]
        public IMinesManager MinesManager { private get; set; }

        [Inject]
        public IRewarder Rewarder { private get; set; }

        [Inject]
        public ITimeProvider TimeProvider { private get; set; }

        [Inject]
        public IGameParameterProvider GameParameterProvider { private get; set; }

        [Inject]
        public SubscriptionActivated SubscriptionActivated { private get; set; }

        [Inject]
        public SubscriptionDeactivated SubscriptionDeactivated { private get; set; }

        [Inject]
        public IScheduler Scheduler { private get; set; }

        [Inject]
        public IMainThreadDispatcher MainThreadDispatcher { private get; set; }

        #endregion

        /// <summary>
        /// Until the store enumerates PrepareStoreItems, SubscriptionItem is null and IsEnabled
        /// stays false.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
            Store.RegisterItemProvider(this);
        }

        #region Data

        /// <summary>
        /// Null means no reward has ever been claimed, so one is due as soon as the subscription is
        /// active.
        /// </summary>
        private DateTime? lastRewardDate;
        private DateTime? expireDate;

        public IList<SubscriptionHistoryData> History { get; private set; } = new List<SubscriptionHistoryData>();

        public DateTime? ExpireDate => expireDate;

        /// <summary>
        /// E.g. with MinerLvl 10, mines at MergedMaximum 7 and 12 pass this check; the store item
        /// must also exist.
        /// </summary>
        public bool IsEnabled => MinesManager.GetAllMines().Any(t => t.MergedMaximum >= Config.General.MinerLvl) &&
                                 SubscriptionItem != null;

        /// <summary>
        /// The comparison is strict, so at the exact expiry instant the subscription already counts
        /// as inactive.
        /// </summary>
        public bool IsActive => IsEnabled && expireDate.HasValue && expireDate.Value > TimeProvider.CurrentTime;

        public SubscriptionStoreItem SubscriptionItem { get; private set; }

        #endregion
        
        #region Methods

        /// <summary>
        /// Stamping the claim time makes the next reward wait a full RewardFrequencyInSec.
        /// </summary>
        public void TryClaimReward()
        {
            if (!GemReward.HasValue)
            {
                return;
            }

            Rewarder.GiveReward(new CurrencyReward(CurrencyExt.Of<Gems>(GemReward.Value), "subscription"));
            lastRewardDate = TimeProvider.CurrentTime;
            ScheduleSave();
        }

        /// <summary>
        /// Example with a frequency of 86400 s and the last claim at 10:00: at 09:59 the next day
        /// this returns null, and from 10:00 on it returns GemsReward.
        /// </summary>
        public int? GemReward
        {
            get
            {
                if (!IsActive)
                {
                    return null;
                }

                if (lastRewardDate.HasValue)
                {
                    if (TimeProvider.CurrentTime < lastRewardDate.Value.AddSeconds(Config.General.RewardFrequencyInSec))
                    {
                        return null;
                    }
                }

                return Config?.General?.GemsReward;
            }
        }

        public void Init()
        {
            Prepare();
        }

        /// <summary>
        /// Called through the store item's Bought callback. The work is queued on the main thread
        /// dispatcher, so the checks see state as it is when the queued action runs.
        /// </summary>
        private void OnInAppItemBought(SubscriptionStoreItem item)
        {
            MainThreadDispatcher.Enqueue(() =>
            {
                if (!IsEnabled)
                {
                    return;
                }
                
                if (item == null)
                {
                    return;
                }

                // A null result means the receipt did not pass validation.
                var info = new SubscriptionValidator().GetSubscriptionInfo(Store.ExtensionProvider, item.Product);
                if (info == null || !info.IsActive)
                {
                    return;
                }

                if (info.ExpiredDate < TimeProvider.CurrentTime)
                {
                    return;
                }

                if (IsActive)
                {
                    // While the subscription is active, a transaction already in the history is
                    // neither recorded nor boosted a second time.
                    var isAlreadySave = History.Any(t => t.TransactionId == item.Product.transactionID);
                    if (isAlreadySave)
                    {
                        return;
                    }

                    // Only a receipt expiry later than the current one extends the subscription.
                    var doesNotExtendCurrent = info.ExpiredDate <= expireDate;
                    if (doesNotExtendCurrent)
                    {
                        return;
                    }

                    // Captured before ActivateSubscription overwrites expireDate. With the current
                    // expiry at day 30 and the receipt expiry at day 60, the extra boosts cover
                    // only days 30 to 60.
                    var lastExpireTime = expireDate.GetValueOrDefault();
                    var data = ActivateSubscription(info, item);
                    AddModifier(lastExpireTime, data.ExpireTime);
                }
                else
                {
                    // For a new period, boosts run from now to the receipt expiry; only this
                    // branch dispatches the activation signal.
                    var data = ActivateSubscription(info, item);
                    AddModifier(data.StartTime, data.ExpireTime);
                    SubscriptionActivated.Dispatch(new SubscriptionActivatedArgs() { ExpireDate = data.ExpireTime });
                }

                // Every early return above skips saving.
                ScheduleSave();
            });
        }


        /// <summary>
        /// Updates expireDate last, after the history entry and the timer are in place.
        /// </summary>
        private SubscriptionHistoryData ActivateSubscription(SubscriptionInfo info, SubscriptionStoreItem item)
        {
            var data = new SubscriptionHistoryData
            {
                ExpireTime = info.ExpiredDate,
                InAppId = item.Product.definition.id,
                TransactionId = item.Product.transactionID,
                StartTime = TimeProvider.CurrentTime
            };

            History.Add(data);
            TryStartSchedule(data.ExpireTime);
            expireDate = data.ExpireTime;

            return data;
        }

        private void TryStartSchedule(DateTime time)
        {
            if (time < TimeProvider.CurrentTime)
            {
                return;
            }

            // Cancelling first keeps a single pending deactivation, fired at the latest expiry; a
            // time already past schedules nothing.
            scheduledAction?.Cancel();
            scheduledAction = Scheduler.ScheduleTo(time, () =>
            {
                SubscriptionDeactivated.Dispatch();
            });
        }

        /// <summary>
        /// A missing config section yields 0 percent for each of the three global modifiers.
        /// </summary>
        private void AddModifier(DateTime startTime, DateTime expireTime)
        {
            GameParameterProvider.RegisterModifier(new GameParameterModifier<OfflineEarningsModifiableParameter>
            {
                Percents = Config?.General?.OfflineEarningsPercents ?? 0
            }, startTime, expireTime, GameParametersScope.Global);
            GameParameterProvider.RegisterModifier(new GameParameterModifier<MinerCycleDuration>
            {
                Percents = Config?.General?.MinerSpeedPercents ?? 0
            }, startTime, expireTime, GameParametersScope.Global);
            GameParameterProvider.RegisterModifier(new BonusDurationModifier(new ActiveBuildingBonusTag())
            {
                Percents = Config?.General?.BonusDurationPercents ?? 0
            }, startTime, expireTime, GameParametersScope.Global);
        }

        /// <summary>
        /// Because this is an iterator, SubscriptionItem is set only when the sequence is
        /// enumerated, and each enumeration creates a new item.
        /// </summary>
        public IEnumerable<StoreItem> PrepareStoreItems()
        {
            SubscriptionItem = new SubscriptionStoreItem(Config.General, OnInAppItemBought);
            yield return SubscriptionItem;
        }

        #endregion
        
        #region Schedule

        /// <summary>
        /// Kept so that a newer expiry can cancel the pending deactivation.
        /// </summary>
        private ScheduledAction scheduledAction;

        #endregion

        #region SaveableComponent

        /// <summary>
        /// A first-run save starts with an empty history.
        /// </summary>
        protected override SubscriptionSaveData PrepareInitialSave()
        {
            return new SubscriptionSaveData()
            {
                History = new List<SubscriptionHistoryData>()
            };
        }

        /// <summary>
        /// Builds a new history list, so the save does not share the live list object; the entries
        /// themselves are the same instances.
        /// </summary>
        public override SubscriptionSaveData Serialize()
        {
            return new SubscriptionSaveData()
            {
                LastRewardDate = lastRewardDate,
                History = new List<SubscriptionHistoryData>(History)
            };
        }

        public override bool Deserialize(SubscriptionSaveData save, DateTime lastSaveTime)
        {
            lastRewardDate = save.LastRewardDate;
            History = save.History;

            // Only the newest entry is used. With an empty or null history, expireDate ends up
            // null and nothing is registered.
            var data = History?.LastOrDefault();
            if (data != null)
            {
                AddModifier(data.StartTime, data.ExpireTime);
                TryStartSchedule(data.ExpireTime);
            }

            expireDate = data?.ExpireTime;

            Debug.Log($"Subscription: lastRewardDate = {lastRewardDate}, expireDate = {expireDate}");
            
            return true;
        }

        #endregion
    }
}
