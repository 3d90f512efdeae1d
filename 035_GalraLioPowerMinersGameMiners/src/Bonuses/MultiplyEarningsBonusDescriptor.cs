/*
 * A float Coefficient read from JSON prepares a MultiplyEarningsBonus. This continuous bonus works
 * on miner production per cycle, the same parameter MineIncomeBonus uses, but is reported under
 * the MultiplyEarnings type; it copies the coefficient when it is constructed.
 */
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses 
{
    [JsonObject]
    public class MultiplyEarningsBonusDescriptor : BonusDescriptor<MultiplyEarningsBonusDescriptor> {
        [JsonProperty]
        public float Coefficient { get; private set; }
        
        protected override Bonus PrepareBonusInternal() {
            return new MultiplyEarningsBonus(this);
        }
    }

    public class MultiplyEarningsBonus : ContinuousBonus<MinerProductionPerCycle> {
        private readonly float coefficient;
        
        public override BonusType Type => BonusType.MultiplyEarnings;

        public MultiplyEarningsBonus(MultiplyEarningsBonusDescriptor descriptor) : base(descriptor) {
            coefficient = descriptor.Coefficient;
        }
    }
}
