/*
 * Runtime model of a miner collection. A set wraps a list of items, and each item pairs its config
 * with opened and new flags. The set's collected count, completion and claim readiness are all
 * recomputed from the items on every read. The item flags and the set's prize-claimed flag are set
 * only in the constructors, so a change in progress needs new objects.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Views.Ui;
using GalraLio.PowerMiners.Game.Miners.Collections.Views;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    public class MinersCollectionSet
    {
        public string Id { get; private set; }
        public string Name { get; set; }
        /// <summary>
        /// Looked up through the icon registry on every read, not cached.
        /// </summary>
        public Sprite Icon => Icons.Get<CollectionIcons>().GetIconFor(this);
        public int Size => Items.Count;
        public ICurrency Prize { get; }
        public int Collected => Items.Count(item => item.IsOpened);
        public List<MinerCollectionItem> Items { get; }

        /// <summary>
        /// An empty item list counts as completed, since 0 opened equals size 0.
        /// </summary>
        public bool Completed => Collected == Size;
        public bool PrizeClaimed { get; }
        /// <summary>
        /// True only when every item is opened and the prize-claimed flag given to the constructor
        /// was false.
        /// </summary>
        public bool ReadyToClaim => Completed && !PrizeClaimed;

        public MinersCollectionSet(string id, string name, bool prizeClaimed, ICurrency prize, List<MinerCollectionItem> items)
        {
            Id = id;
            PrizeClaimed = prizeClaimed;
            Name = name;
            Items = items;
            Prize = prize;
        }
    }

    public class MinerCollectionItem
    {
        public MinerCollectionItemConfig Config { get; private set; }
        public bool IsOpened { get; private set; }
        public bool IsNew { get; private set; }

        public string Id => Config.Id;
        public string Name => Config.Name;

        public MinerCollectionItem(MinerCollectionItemConfig config, bool isOpened, bool isNew)
        {
            Config = config;
            IsOpened = isOpened;
            IsNew = isNew;
        }
    }
}
