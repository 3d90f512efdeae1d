/*
 * Holds the default wallet balances read from remote configuration under the "wallet_defaults"
 * key, as a map from currency type to integer amount that starts empty.
 */
using Newtonsoft.Json;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Wallet.Configs
{
    public class WalletConfig
    {
        [ConfigJsonProperty(Key = "wallet_defaults")]
        public WalletDefaults Defaults { get; set; }
    }
    
    public class WalletDefaults
    {
        [JsonProperty("currencies")]
        public System.Collections.Generic.IDictionary<CurrencyType, int> Currencies { get; private set; } =
            new System.Collections.Generic.Dictionary<CurrencyType, int>();
    }
}
