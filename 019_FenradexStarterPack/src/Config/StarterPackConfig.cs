/*
 * Holds remotely configured starter pack settings, read from the "starter_pack" key of the remote
 * configuration.
 */
using GalraLio.Data.RemoteConfiguration;

namespace Fenradex.StarterPack.Config
{
    public class StarterPackConfig
    {
        [ConfigJsonProperty(Key = "starter_pack")]
        public StarterPackGeneralConfig General { get; set; }
    }

    public class StarterPackGeneralConfig
    {
        public int StartLevel { get; set; }
        /// <summary>
        /// Maps each currency type to an amount, so each currency can appear at most once.
        /// </summary>
        public System.Collections.Generic.Dictionary<GalraLio.MyGym.Logic.Currencies.CurrencyType, double> Content { get; set; } 
        public int DurationMin { get; set; }
        public string InAppId { get; set; } 
    }
}
