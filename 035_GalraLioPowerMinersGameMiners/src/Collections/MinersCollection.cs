/*
 * Assigns each mine a randomly drawn, ordered list of collectible miner ids. It tracks which of
 * those ids are unlocked, which the player has not seen yet and which set prizes were claimed, and
 * it saves that state. Deserialize rebuilds the per-mine lists from the save and tops them up with
 * weighted draws; until then the per-mine dictionary is empty. When a merge reaches a new maximum
 * in the current mine, the miner at that position counts as collected: a notification is queued,
 * set completion is signalled and the id is marked new. Sets are rebuilt from config on every
 * query by combining the unlocked ids with the claimed prizes and the unseen ids.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using GalraLio.MyGym.Logic.Core.Saves;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows;
using GalraLio.PowerMiners.Views.Ui.TopNotifications;
using GalraLio.Shared.Data;
using GalraLio.Shared.Localization;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using UnityEngine;
using LanvoVel.Shared.Utils;
using LanvoVel.Shared.Ui;
using GalraLio.Shared.Saves.Data.Components;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    /// <summary>
    /// Holds the opened prefix of each unlocked mine's list keyed by mine index, the ids of sets
    /// whose prize was claimed, and the miner ids not yet seen.
    /// </summary>
    [SaveComponent("Collection")]
    public class CollectionSaveData : IComponentSave
    {
        public IDictionary<int, List<string>> OpenedMiners
        {
            get;
            set;
        } = new Dictionary<int, List<string>>();

        public List<string> CollectedPrizes
        {
            get;
            set;
        } = new List<string>();

        public List<string> NewMiners
        {
            get;
            set;
        } = new List<string>();
    }

    /// <summary>
    /// Dispatched after a set prize has been granted; CollectionSetWindow listens for it to refresh
    /// its display.
    /// </summary>
    public class CollectionSetPrizeClaimed : Signal
    {
    }

    /// <summary>
    /// Dispatched whenever the unseen-miner list may have changed, even when MarkMinersAsSeen
    /// removed nothing.
    /// </summary>
    public class NewMinersCountChanged : Signal
    {
    }
    
    class MinersCollection : SaveableComponent<CollectionSaveData>, IMinersCollection
    {
        public override Priority LoadPriority => Priority.Highest;
        
        /// <summary>
        /// Maps a mine index to its ordered miner ids; a mine's first MergedMaximum entries count
        /// as unlocked. The same id can appear in several mines because each mine draws from the
        /// full pool.
        /// </summary>
        readonly IDictionary<int, List<string>> miners = new Dictionary<int, List<string>>();
        /// <summary>
        /// Ids of sets whose prize has been claimed.
        /// </summary>
        readonly List<string> completedSets = new List<string>();
        /// <summary>
        /// Unlocked miner ids the player has not viewed yet.
        /// </summary>
        readonly List<string> newMiners = new List<string>();

        [Inject]
        public CollectionsConfig Config
        {
            get;
            set;
        }
        
        [Inject]
        public MiningConfig MiningConfig
        {
            get;
            set;
        }
        
        [Inject]
        public IMinesManager MinesManager
        {
            get;
            set;
        }

        [Inject]
        public IRewarder Rewarder
        {
            get;
            set;
        }

        [Inject]
        public IUnlockedMinesProvider UnlockedMinesProvider
        {
            get;
            set;
        }
        
        [Inject]
        public CollectionSetPrizeClaimed CollectionSetPrizeClaimed
        {
            get;
            set;
        }
        
        [Inject]
        public CollectionSetComplete CollectionSetComplete
        {
            get;
            set;
        }
        
        [Inject]
        public UiBuilder UiBuilder
        {
            get;
            set;
        }
        
        [Inject]
        public ITopNotificationsService NotificationsService
        {
            get;
            set;
        }
        
        [Inject]
        public NewMinersCountChanged NewMinersCountChanged
        {
            get;
            set;
        }
        
        [Inject]
        public MergedMinerAppeared MergedMinerAppeared
        {
            get;
            set;
        }
        
        public override Task Start()
        {
            // Subscribes to merge events; CleanUp removes the listener again.
            MergedMinerAppeared.AddListener(OnNewMinerAppeared);
            return base.Start();
        }

        void OnNewMinerAppeared()
        {
            var currentMine = MinesManager.GetCurrentMine();
            // MergedMaximum is the 1-based position of the newly reached miner, so a maximum of 3
            // selects miners[index][2].
            var id = GetMinerId(currentMine.Index, currentMine.MergedMaximum);
            // The id is counted across every unlocked mine's prefix. One hit comes from the
            // current mine's own new entry. Two or more mean it was already collected through
            // another mine, so no notification, completion signal or new mark is raised.
            var ids = CurrentlyUnlockedMiners.Where(s => s == id);
            if (ids.Count() >= 2)
            {
                return;
            }

            NotificationsService.QueueNotification(new MinerCollectedNotification
            {
                MinerName = GetMinerName(id)
            });

            // GetSetByMinerId returns the first configured set that lists this id.
            var set = GetSetByMinerId(id);

            // Completion is checked after the id has become unlocked, so the merge that fills the
            // last gap is the one that dispatches CollectionSetComplete.
            if (set.Completed)
            {
                CollectionSetComplete.Dispatch(set);
            }

            newMiners.Add(id);

            NewMinersCountChanged.Dispatch();
            
            ScheduleSave();
        }

        public override void CleanUp()
        {
            base.CleanUp();
            MergedMinerAppeared?.RemoveListener(OnNewMinerAppeared);
        }

        /// <summary>
        /// The order is 1-based: order 1 returns the first id in that mine's list, and an order
        /// beyond the list throws.
        /// </summary>
        public string GetMinerId(int mine, int order)
            => miners[mine][order - 1];

        /// <summary>
        /// Concatenates each unlocked mine's first MergedMaximum ids; duplicates are kept so
        /// OnNewMinerAppeared can count them.
        /// </summary>
        List<string> CurrentlyUnlockedMiners => UnlockedMinesProvider.GetUnlockedMines()
                                                                     .SelectMany(mine => miners[mine.Index].Take(mine.MergedMaximum))
                                                                     .ToList();

        /// <summary>
        /// Builds fresh snapshots from config on each call. An item is opened when its id is in the
        /// distinct unlocked list and new when it is in newMiners. The third set argument says
        /// whether the group id is among the claimed prizes.
        /// </summary>
        public List<MinersCollectionSet> GetAllSets()
        {
            var currentlyUnlockedMiners = CurrentlyUnlockedMiners.Distinct().ToList();
            
            return Config.Groups
                         .Select(group => new MinersCollectionSet(group.Id,
                                                                  L10n.Localize(group.LocKey),
                                                                  completedSets.Contains(group.Id),
                                                                  group.UnlockPrize,
                                                                  group.Miners.Select(config => new MinerCollectionItem(config, 
                                                                                                                        currentlyUnlockedMiners.Contains(config.Id), 
                                                                                                                        newMiners.Contains(config.Id)))
                                                                       .ToList()))
                         .ToList();
        }

        /// <summary>
        /// Returns null when no configured group has this id.
        /// </summary>
        public MinersCollectionSet GetSet(string id)
            => GetAllSets().FirstOrDefault(collectionSet => collectionSet.Id == id);
        
        public MinersCollectionSet GetSetByMinerId(string id)
        {
            var sets = GetAllSets();
            foreach (MinersCollectionSet collectionSet in sets)
            {
                if (collectionSet.Items.Any(item => item.Config.Id == id))
                {
                    return collectionSet;
                }
            }

            return null;
        }

        /// <summary>
        /// First throws if the id belongs to no group.
        /// </summary>
        public string GetMinerName(string id)
            => Config.Groups.SelectMany(group => group.Miners)
                    .First(config => config.Id == id).Name;

        /// <summary>
        /// Returns a copy, so callers cannot change the internal list.
        /// </summary>
        public List<string> GetNewMiners()
            => newMiners.ToList();

        /// <summary>
        /// Ids that are not in the list are ignored, and List.Remove drops only the first
        /// occurrence of each.
        /// </summary>
        public void MarkMinersAsSeen(List<string> seenMiners)
        {
            foreach (var miner in seenMiners)
            {
                newMiners.Remove(miner);
            }

            NewMinersCountChanged.Dispatch();

            ScheduleSave();
        }

        /// <summary>
        /// Grants a set prize at most once. It returns false for an unknown id, an incomplete set
        /// or an already claimed prize; otherwise it rewards, records the claim, signals listeners
        /// and saves.
        /// </summary>
        public bool TryCompleteSet(string setId)
        {
            var set = GetSet(setId);
            if (set == null || !set.Completed || set.PrizeClaimed)
            {
                return false;
            }
            
            Rewarder.GiveReward(new CurrencyReward(set.Prize, "SetCompletion"));
            completedSets.Add(setId);
            
            CollectionSetPrizeClaimed.Dispatch();
            
            ScheduleSave();
            return true;
        }
        
        WeightedMap<string> PrepareMap()
        {
            // The seed is UnityEngine.Random.value scaled to the range 0 to 1000000, so the draws
            // follow Unity's random state.
            var weightedMap = new WeightedMap<string>(new System.Random((int)(UnityEngine.Random.value * 1000000)));
            // Every miner from every group enters the map with its configured weight.
            foreach (var miner in Config.Groups.SelectMany(group => group.Miners))
            {
                weightedMap.Add(miner.Id, miner.Weight);
            }

            return weightedMap;
        }
        
        /// <summary>
        /// Only the opened prefix of each unlocked mine is written; the unopened tail is drawn anew
        /// by FillCollection on the next load.
        /// </summary>
        public override CollectionSaveData Serialize()
        {
            var collectionSaveData = new CollectionSaveData
            {
                CollectedPrizes = completedSets.ToList(),
                NewMiners = newMiners.ToList()
            };
            foreach (var mine in UnlockedMinesProvider.GetUnlockedMines())
            {
                collectionSaveData.OpenedMiners[mine.Index] = miners[mine.Index].Take(mine.MergedMaximum).ToList();
            }

            return collectionSaveData;
        }
        
        public override bool Deserialize(CollectionSaveData save, DateTime lastSaveTime)
        {
            // An empty list is created for every known mine first, so saved entries for mine
            // indexes no longer present are dropped.
            foreach (var mine in MinesManager.GetAllMines())
            {
                miners[mine.Index] = new List<string>();
            }

            foreach (var pair in save.OpenedMiners)
            {
                var key = pair.Key;
                if (miners.ContainsKey(key))
                {
                    miners[key].AddRange(pair.Value);
                }
            }
 
            // Appends random ids after the saved opened ones before the claimed prizes and unseen
            // ids are restored.
            FillCollection();
            completedSets.AddRange(save.CollectedPrizes);
            newMiners.AddRange(save.NewMiners);
            
            return true;
        }

        /// <summary>
        /// For each mine, removes the already assigned ids from a fresh weighted pool, then draws
        /// without replacement until the list holds as many ids as the mine has miner configs or
        /// the pool runs out. For example, 8 configs and 3 saved ids lead to 5 further distinct
        /// draws.
        /// </summary>
        void FillCollection()
        {
            foreach (var mine in MinesManager.GetAllMines())
            {
                var map = PrepareMap();
                var list = miners[mine.Index];
                var totalMiners = MiningConfig.GetMinersConfigsFor(mine.Index).Length;
                foreach (var miner in list)
                {
                    map.Remove(miner);
                }

                while (list.Count < totalMiners && map.Count > 0)
                {
                    var id = map.Get();
                    list.Add(id);
                    map.Remove(id);
                }
            }
        }
    }
}
