/*
 * Conveyor speed parameter whose default is 1. For stores the level and returns the same instance
 * so calls can be chained.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    using Configs;

    public class ConveyorSpeed : ModifiableGameParameter<ConveyorSpeed>
    {
        private int level;

        [Inject] public MiningConfig Config { get; set; }

        public ConveyorSpeed For(int level)
        {
            this.level = level;
            return this;
        }

        protected override void PrepareDefault() => Value = 1;
    }
}
