/*
 * Describes a merge-earnings bonus whose JSON-read Value becomes the multiplier of a continuous
 * bonus on the MergeEarnings parameter; PrepareBonusInternal builds that bonus by passing the
 * descriptor to its constructor.
 */
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Bonuses;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses
{
    public class MergeEarningsBonusDescriptor : BonusDescriptor<MergeEarningsBonusDescriptor>
    {
        [JsonProperty] public float Value { get; set; }

        protected override Bonus PrepareBonusInternal() => new MergeEarningsBonus(this);
    }

    public class MergeEarningsBonus : ContinuousBonus<Parameters.MergeEarnings>
    {
        private readonly float multiplier;

        /// <summary>
        /// The descriptor's Value is copied once, so later changes to the descriptor do not reach
        /// this bonus.
        /// </summary>
        public MergeEarningsBonus(MergeEarningsBonusDescriptor descriptor) : base(descriptor) => 
            multiplier = descriptor.Value;

        public override BonusType Type => BonusType.MergeEarnings;
    }
}
