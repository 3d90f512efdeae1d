/*
 * Grows a MergeEarningsMultiplier by a fraction of its current value: with value 0.25, 1 becomes
 * 1.25, and a second application gives 1.5625.
 */
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Towns.Logic.Bonuses {
    public class MergeEarningsModifier : IGameParameterModifier<MergeEarningsMultiplier> {
        private readonly float value;

        public MergeEarningsModifier(float value) {
            this.value = value;
        }

        public void ApplyTo(MergeEarningsMultiplier parameter) {
            parameter.UpdateValue(v => v + v * value);
        }
    }
}
