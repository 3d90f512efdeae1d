/*
 * Holds the remote town configuration. After loading, it sorts the town entries by Index,
 * validates each entry, and turns each price into currency objects through the injected
 * CurrencyFactory.
 */
using System.Linq;
using JetBrains.Annotations;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Utils.Amounts;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns
{
    public class TownsConfig : IPostProcessable
    {
        [Inject]
        public CurrencyFactory CurrencyFactory { get; set; }

        [ConfigJsonProperty(Key = "town_general")]
        public TownsGeneralConfig General { get; set; }

        [ConfigJsonProperty(Key = "towns", IsMultiConfig = true)]
        public TownConfig[] Towns { get; set; }

        public void PostProcess()
        {
            // After sorting, Towns[i] follows ascending Index; for example, configs loaded as 2,
            // 0, 1 become 0, 1, 2 before validation.
            Towns = Towns.OrderBy(config => config.Index).ToArray();
            foreach (var config in Towns)
            {
                config.Validate();
                config.Price.PostDeserialize((type, amount) => CurrencyFactory.Create(type, amount));
            }
        }
    }
}
