/*
 * Builds the list of currencies granted when a miner level unlocks in a mine. Coin and gem amounts
 * come from that level's mining config. Any providers registered earlier then add further
 * currencies, each computed from the level alone.
 */
using System.Collections.Generic;
using System.Linq;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Logic
{
    class MinerUnlockPrizesProvider : IMinerUnlockPrizesProvider
    {
        /// <summary>
        /// Providers are kept in registration order and never removed, so registering the same
        /// function twice makes it contribute twice.
        /// </summary>
        private readonly List<System.Func<int, ICurrency>> providers = new List<System.Func<int, ICurrency>>();

        [Inject] public MiningConfig Config { get; set; }

        public List<ICurrency> GetPrizesForUnlock(int level, int mineId)
        {
            var conf = Config.ConfigForMinerLevel(level, mineId);
            // The first-merge coins always take the first slot of the result, as null when the
            // configured amount is zero or less.
            var firstMergeCoins = conf.CoinsForFirstMerge > 0 ? conf.CoinsForFirstMerge.Of<IdleCoins>() : null;
            var results = new List<ICurrency>
            {
                firstMergeCoins
            };

            if (conf.GemsPrize > 0)
                results.Add(conf.GemsPrize.Of<Gems>());

            // Registered providers add their currencies after the coins and the gems.
            results.AddRange(GetAdditionalCurrencies(level));
            
            return results;
        }

        public void RegisterPrizeProvider(System.Func<int, ICurrency> provider)
        {
            providers.Add(provider);
        }

        private List<ICurrency> GetAdditionalCurrencies(int level)
        {
            // Each provider is called with the level, and null results are dropped rather than
            // added.
            return providers.Select(func => func.Invoke(level)).Where(currency => currency != null).ToList();
        }
    }
}
