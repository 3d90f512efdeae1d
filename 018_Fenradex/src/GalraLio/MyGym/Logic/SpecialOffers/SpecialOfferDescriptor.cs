/*
 * JSON configuration of one special offer: what it grants, how it is priced, how it is shown and
 * ordered, which triggers start and end it, and which builds may show it. Its properties have
 * private setters and are filled by the serializer through their JsonProperty keys.
 */
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GalraLio.Core.Shop;
using GalraLio.MyGym.Logic.Common.Triggers;

namespace GalraLio.MyGym.Logic.SpecialOffers
{
  public class SpecialOfferDescriptor: ISpecialOfferInfo
  {
    /// <summary>
    /// These defaults keep Content, Limit and Conditions non-null when the JSON omits those keys.
    /// </summary>
    public SpecialOfferDescriptor()
    {
      Content = new SpecialOfferContent();
      Limit = new TimeTrigger();
      Conditions = new List<Trigger>();
    }
    
    [JsonProperty("localisationHeaderKey")]
    public string LocalisationHeaderKey { get; private set; }

    [JsonProperty("oldPriceId")]
    public string OldPriceId { get; private set; }
    
    [JsonProperty("content")]
    public SpecialOfferContent Content { get; private set; }

    [JsonProperty("inapp")]
    public string InAppId { get; private set; }

    [JsonProperty("discount")]
    public int Discount { get; private set; }

    /// <summary>
    /// Resource price
    /// </summary>
    [JsonProperty("price")]
    public ItemPriceConfig PriceConfig { get; private set; }

    /// <summary>
    /// Populate assigns the default value when the key is missing.
    /// </summary>
    [JsonProperty("placement", DefaultValueHandling = DefaultValueHandling.Populate)]
    public string Placement { get; private set; }

    [JsonProperty("id")]
    public string Id { get; private set; }

    /// <summary>
    /// The type is read from the enum member's name rather than its number.
    /// </summary>
    [JsonConverter(typeof(StringEnumConverter))]
    [JsonProperty("type")]
    public OfferType Type { get; private set; }

    [JsonProperty("view")]
    public string ViewId { get; private set; }

    [JsonProperty("priority")]
    public int Priority { get; private set; }
    
    // Show this offer after all of them are activated
    [JsonProperty("conditions")]
    public List<Trigger> Conditions { get; private set; }
    
    // Show this offer only until this time
    [JsonProperty("limit")]
    public TimeTrigger Limit { get; private set; }    
    
    /// <summary>
    /// SpecialOfferBase.IsAvailableForThisBuild reads these version bounds, and a null bound leaves
    /// that side open.
    /// </summary>
    [JsonProperty("minVersion")]
    public string MinVersion { get; private set; }

    [JsonProperty("maxVersion")]
    public string MaxVersion { get; private set; }
  }
}
