/*
 * Holds the remote config for interstitials: the merged miner level that at least one mine must
 * reach before ads show.
 */
using GalraLio.Data.RemoteConfiguration;

namespace GalraLio.PowerMiners.Advertising.Configs
{
    public sealed class InterstitialConfig
    {
        [ConfigJsonProperty(Key = "interstitial_unlock")]
        public GeneralInterstitialConfig General { get; set; }
    }

    public sealed class GeneralInterstitialConfig
    {
        public int MinerLvl { get; set; }
    }
}
