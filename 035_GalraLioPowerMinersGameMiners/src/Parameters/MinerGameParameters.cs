/*
 * Miner parameters: production per second is the configured performance per cycle divided by the
 * configured cycle duration, each adjustable through its modifier or discount base class. Run time
 * and production time are fixed fractions of the current cycle duration. MinersDiscount has a
 * default of 1. Each For call stores the miner on the parameter object and returns it for
 * Calculate.
 */
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Configs;
using GalraLio.PowerMiners.Game.Miners.Parameters.Scopes;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    public class MinerProductionPerSecond : GameParameter
    {
        private Miner miner;

        public MinerProductionPerSecond For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        public override double Calculate()
        {
            // For example, a performance of 10 with a cycle duration of 2 gives 5 per second.
            return Get<MinerProductionPerCycle>().For(miner).Calculate() /
                   Get<MinerCycleDuration>().For(miner).Calculate();
        }
    }

    public class MinerCycleDuration : DiscountGameParameter<MinerCycleDuration>
    {
        private Miner miner;

        public MinerCycleDuration For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        protected override void PrepareDefault()
        {
            // The config's Speed value is used directly as the cycle duration, so a larger value
            // means a longer cycle.
            Value = Fetch<MiningConfig>().ConfigForMiner(miner).Speed;
        }
    }
    
    public class MinerProductionPerCycle : ModifiableGameParameter<MinerProductionPerCycle>
    {
        private Miner miner;

        public MinerProductionPerCycle For(Miner miner)
        {
            this.miner = miner;
            return this;
        }
        
        protected override void PrepareDefault()
        {
            Value = Fetch<MiningConfig>().ConfigForMiner(miner).Performance;
        }
    }

    internal sealed class MinersRunTime : GameParameter
    {
        private Miner miner;

        public MinersRunTime For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        public override double Calculate()
        {
            // Run time is 30% of the current cycle duration, so a 2-second cycle gives 0.6.
            return Provider.GetCurrent<MinerCycleDuration>().For(miner).Calculate() * 0.3d;
        }
    }
    
    internal sealed class MinersProductionTime : GameParameter
    {
        private Miner miner;

        public MinersProductionTime For(Miner miner)
        {
            this.miner = miner;
            return this;
        }

        public override double Calculate()
        {
            // Production time is 40% of the current cycle duration, so a 2-second cycle gives 0.8.
            return Provider.GetCurrent<MinerCycleDuration>().For(miner).Calculate() * 0.4d;
        }
    }

    public class MinersDiscount : DiscountGameParameter<MinersDiscount>
    {
        protected override void PrepareDefault()
        {
            Value = 1;
        }
    }
}
