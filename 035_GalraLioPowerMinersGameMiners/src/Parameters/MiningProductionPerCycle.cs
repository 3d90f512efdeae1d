/*
 * Per-miner production parameter whose default is the miner's configured Performance, which
 * modifiers such as TotalEarningsModifier then scale. For sets the miner and returns this
 * instance.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    using Configs;

    public class MiningProductionPerCycle : ModifiableGameParameter<MiningProductionPerCycle>
    {
        private Miner miner;

        [Inject] public MiningConfig Config { get; set; }

        public MiningProductionPerCycle For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        protected override void PrepareDefault() => Value = Config.ConfigForMiner(miner).Performance;
    }
}
