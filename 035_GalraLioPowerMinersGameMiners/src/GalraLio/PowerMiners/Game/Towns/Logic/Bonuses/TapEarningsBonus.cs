/*
 * Defines the tap earnings bonus as three cooperating types. The descriptor creates the bonus, and
 * the bonus runs continuously against the TapEarningsMultiplier parameter, whose default Value is
 * 1.0.
 */
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses
{
    public class TapEarningsMultiplier: ModifiableGameParameter<TapEarningsMultiplier>
    {
        protected override void PrepareDefault()
        {
            // The default does not call base.PrepareDefault(); it only sets Value to 1.0.
            Value = 1.0;
        }
    }

    public class TapEarningsBonusDescriptor: BonusDescriptor<TapEarningsBonusDescriptor>
    {
        protected override Bonus PrepareBonusInternal()
        {
            // Passes itself in, so the bonus is built from this descriptor.
            return new TapEarningsBonus(this);
        }
    }

    /// <summary>
    /// Reports BonusType.TapEarnings. Its effect comes from ContinuousBonus acting on
    /// TapEarningsMultiplier.
    /// </summary>
    public class TapEarningsBonus: ContinuousBonus<TapEarningsMultiplier>
    {
        public TapEarningsBonus(TapEarningsBonusDescriptor descriptor) : base(descriptor)
        {
        }
        public override BonusType Type => BonusType.TapEarnings;
    }
}
