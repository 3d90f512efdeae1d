/*
 * Reward bundle read from JSON. Currencies yields a gem reward, and a gold reward from Bucks, only
 * for positive amounts, so Gems 50 with Bucks 0 yields one reward. TimeWarpDurationInHours is not
 * included.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace GalraLio.MyGym.Logic.SpecialOffers
{
  public class SpecialOfferContent
  {
    [JsonProperty("gems")] public int Gems { get; set; }
    [JsonProperty("bucks")] public int Bucks { get; set; }
    [JsonProperty("timeWarpDurationInHours")] public int TimeWarpDurationInHours { get; set; }

    public IEnumerable<CurrencyReward> Currencies()
    {
      if (Gems > 0) yield return new CurrencyReward(Gems.Of<Gems>(), "SpecialOfferContent");
      if (Bucks > 0) yield return new CurrencyReward(Bucks.Of<Gold>(), "SpecialOfferContent");
    }
  }
}
