/*
 * Converts gold to gems at the configured gold-per-gem rate and charges at least one gem. A
 * 50-gold shortage at 100 gold per gem comes out below 1, so it costs 1 gem.
 */
using System;
using strange.extensions.injector.api;
using GalraLio.Core.Wallet.Configs;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;

namespace GalraLio.Core.Shop
{
    public class Gold2GemsExchanger : Exchanger<Gold, Gems>
    {
        [Inject]
        public ShopConfig Config { get; set; }
        
        public override ICurrency Exchange(ICurrency from)
        {
            return CurrencyExt.Of<Gems>(Math.Max(1d, (double)(from.Amount / Config.Exchange.GoldForOneGem)));
        }
    }
}
