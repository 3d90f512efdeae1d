/*
 * Shop entry config for a time warp: icon, price, duration in hours and an extra percent.
 * MiningConfig.PostProcess finishes each Price after loading.
 */
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public sealed class MinerTimeWarpShopConfig
    {
        public string IconId { get; set; }
        public ItemPriceConfig Price { get; set; }
        public int MinerTimeWarpDurationInHours { get; set; }
        public int ExtraPercent { get; set; }
    }
}
