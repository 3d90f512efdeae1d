/*
 * A JSON descriptor with no fields of its own prepares a MineIncomeBonus, a continuous bonus on
 * miner production per cycle reported under the MineIncome type.
 */
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    [JsonObject]
    public class MineIncomeBonusDescriptor : BonusDescriptor<MineIncomeBonusDescriptor>
    {
        protected override Bonus PrepareBonusInternal()
        {
            return new MineIncomeBonus(this);
        }
    }

    public class MineIncomeBonus : ContinuousBonus<MinerProductionPerCycle> {
        public MineIncomeBonus(MineIncomeBonusDescriptor descriptor) : base(descriptor) { }
        public override BonusType Type => BonusType.MineIncome;
    }
}
