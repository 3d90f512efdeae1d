/*
 * Derived parameter that divides a miner's per-cycle production by its speed value. Both values
 * are taken from the provider for the same miner, so production 10 over speed 2 gives 5.
 */
namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    using Configs;

    public class MiningProductionPerSecond : GameParameter
    {
        private Miner miner;

        [Inject] public MiningConfig Config { get; set; }

        public MiningProductionPerSecond For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        public override double Calculate() =>
            Provider.Get<MiningProductionPerCycle>().For(miner).Calculate() / Provider.Get<MinersSpeed>().For(miner).Calculate();
    }
}
