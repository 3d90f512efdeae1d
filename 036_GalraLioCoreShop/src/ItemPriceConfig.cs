/*
 * Holds a shop item's pricing read from JSON and converts its deserialized currency-amount map
 * into currency objects. The caller runs PostDeserialize with a factory after deserialization to
 * fill Currencies.
 */
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.Currencies;

namespace GalraLio.Core.Shop
{
    public class ItemPriceConfig
    {
        [JsonProperty("free")] public bool IsFree { get; set; }
        [JsonProperty("availableForAd")] public bool AvailableForAd { get; set; }
        public int FixedGemsPrice { get; set; }
        public string Placement { get; set; }

        [JsonProperty("currencies")]
        public IDictionary<CurrencyType, double> CurrencyDictionary { get; set; } =
            new Dictionary<CurrencyType, double>();

        public List<ICurrency> Currencies { get; private set; } = new List<ICurrency>();

        public void PostDeserialize(System.Func<CurrencyType, double, ICurrency> currencyFactoryMethod)
        {
            // The list is built only while it is empty, so repeated calls keep it. An empty
            // dictionary leaves it empty, and the next call tries again.
            if (!this.Currencies.Any())
            {
                this.Currencies = this.CurrencyDictionary
                    .Select(pair => currencyFactoryMethod.Invoke(pair.Key, pair.Value)).ToList();
            }
        }
    }
}
