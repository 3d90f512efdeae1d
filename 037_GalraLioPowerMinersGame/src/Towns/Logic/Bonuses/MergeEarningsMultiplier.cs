/*
 * Modifiable game parameter whose default is 1, scaled by MergeEarningsModifier.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses {
    public class MergeEarningsMultiplier : ModifiableGameParameter<MergeEarningsMultiplier> {
        protected override void PrepareDefault() {
            Value = 1;
        }
    }
}
