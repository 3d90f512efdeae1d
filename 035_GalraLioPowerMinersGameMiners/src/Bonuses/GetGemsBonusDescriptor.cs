namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using Newtonsoft.Json;

    [JsonObject]
    public class GetGemsBonusDescriptor : BonusDescriptor
    {
        /// <summary>
        /// Set only from JSON because the setter is private.
        /// </summary>
        [JsonProperty]
        public double Value { get; private set; }

        public override Bonus PrepareBonus() => new GetGemsBonus(this);
    }
}
