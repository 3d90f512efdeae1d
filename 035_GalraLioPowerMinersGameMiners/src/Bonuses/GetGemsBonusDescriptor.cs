/*
 * Descriptor deserialized from JSON that holds a gem amount. Preparing it builds a new
 * GetGemsBonus that reads Value.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using Newtonsoft.Json;

    [JsonObject]
    public class GetGemsBonusDescriptor : BonusDescriptor<GetGemsBonusDescriptor>
    {
        [JsonProperty]
        public double Value { get; private set; }

        protected override Bonus PrepareBonusInternal() => new GetGemsBonus(this);
    }
}
