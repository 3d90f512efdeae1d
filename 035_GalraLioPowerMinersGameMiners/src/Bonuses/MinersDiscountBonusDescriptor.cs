/*
 * An integer Value read from JSON prepares a MinersDiscountBonus. This is a continuous bonus on
 * the MinersDiscount parameter, reported as MinersDiscount, and it keeps the value in its percent
 * field.
 */
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    [JsonObject]
    public class MinersDiscountBonusDescriptor : BonusDescriptor<MinersDiscountBonusDescriptor> {
        [JsonProperty]
        public int Value { get; private set; }
        
        protected override Bonus PrepareBonusInternal() {
            return new MinersDiscountBonus(this);
        }
    }

    public class MinersDiscountBonus : ContinuousBonus<MinersDiscount> {
        private readonly int percent;

        public MinersDiscountBonus(MinersDiscountBonusDescriptor descriptor) : base(descriptor) {
            percent = descriptor.Value;
        }

        public override BonusType Type => BonusType.MinersDiscount;
    }
}
