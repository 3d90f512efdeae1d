/*
 * Config shapes for miner collections. CollectionsConfig reads an array of MinerGroup under the
 * "miners_collection" key. Each group lists its miner items, each with a rarity, an id and a
 * weight. A group's unlock prize is derived from its Gems and Bucks fields.
 */
using GalraLio.Data.RemoteConfiguration;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Collections
{
    public class CollectionsConfig
    {
        [ConfigJsonProperty(Key = "miners_collection", IsMultiConfig = true)]
        public MinerGroup[] Groups { get; set; }
    }

    public class MinerGroup
    {
        public string Id { get; set; }
        public string LocKey { get; set; }
        public int Gems { get; set; }
        public int Bucks { get; set; }
        public MinerCollectionItemConfig[] Miners { get; set; }

        public ICurrency UnlockPrize
        {
            get
            {
                // Gems win whenever they are nonzero, so Gems 5 with Bucks 100 gives 5 Gems. Bucks
                // go out as Gold only when Gems is 0, even if Bucks is 0 too.
                if (Gems != 0)
                {
                    return Gems.Of<Gems>();
                }

                return Bucks.Of<Gold>();
            }
        }
    }

    public class MinerCollectionItemConfig
    {
        public Rarity Rarity { get; set; }
        public string Id { get; set; }
        /// <summary>
        /// Localized again on each read, using the key "name" followed by Id.
        /// </summary>
        public string Name => Shared.Localization.L10n.Localize("name" + Id);
        public int Weight { get; set; }
    }
}
