/*
 * A coefficient read from JSON becomes a ConveyorSpeedBonus, a continuous bonus on the conveyor
 * cycle duration. ConveyorProductionModifier separately scales conveyor production per cycle by a
 * fixed factor: a value of 1.5 turns 10 per cycle into 15.
 */
using Newtonsoft.Json;
using GalraLio.PowerMiners.Game.Miners.Parameters;

namespace GalraLio.PowerMiners.Game.Miners.Bonuses 
{
    [JsonObject]
    public class ConveyorSpeedBonusDescriptor : BonusDescriptor<ConveyorSpeedBonusDescriptor> {
        /// <summary>
        /// Filled from JSON through the private setter because of JsonProperty.
        /// </summary>
        [JsonProperty]
        public float Coefficient { get; private set; }
        
        protected override Bonus PrepareBonusInternal() {
            return new ConveyorSpeedBonus(this);
        }
    }

    public class ConveyorSpeedBonus : ContinuousBonus<ConveyorCycleDuration> {
        public override BonusType Type => BonusType.ConveyorSpeed;
        
        public ConveyorSpeedBonus(ConveyorSpeedBonusDescriptor descriptor) : base(descriptor) { }
    }
    
    public class ConveyorProductionModifier : IGameParameterModifier<ConveyorProductionPerCycle> {
        public float Value { get; private set; }

        public ConveyorProductionModifier(float value) {
            Value = value;
        }
        
        public void ApplyTo(ConveyorProductionPerCycle parameter) {
            parameter.UpdateValue(v => v * Value);
        }
    }
}
