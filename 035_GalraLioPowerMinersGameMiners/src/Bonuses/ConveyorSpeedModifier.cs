/*
 * Modifier that divides the conveyor speed parameter by Value. For example, Value 2 turns the
 * default of 1 into 0.5.
 */
namespace GalraLio.PowerMiners.Game.Miners.Bonuses
{
    using Parameters;

    public class ConveyorSpeedModifier : IGameParameterModifier<ConveyorSpeed>
    {
        public float Value { get; private set; }

        public ConveyorSpeedModifier(float value)
        {
            Value = value;
        }

        public void ApplyTo(ConveyorSpeed parameter) => parameter.UpdateValue(v => v / Value);
    }
}
