/*
 * Per-miner speed parameter. For sets the miner whose configured Speed becomes the default value
 * and returns the same instance for chaining.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    using Configs;

    public class MinersSpeed : ModifiableGameParameter<MinersSpeed>
    {
        private Miner miner;

        [Inject] public MiningConfig Config { get; set; }

        public MinersSpeed For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        protected override void PrepareDefault() => Value = Config.ConfigForMiner(miner).Speed;
    }
}
