/*
 * Conveyor parameters: production per second is production per cycle for the mine's current
 * conveyor level, divided by the cycle duration at that level. Each For call stores its arguments
 * on the parameter object and returns it, so it has to come right before Calculate.
 */
using GalraLio.PowerMiners.Game.Miners.Configs;

namespace GalraLio.PowerMiners.Game.Miners.Parameters
{
    public class ConveyorCycleDuration : DividableGameParameter<ConveyorCycleDuration>
    {
        private int level;

        public ConveyorCycleDuration For(int level)
        {
            this.level = level;
            return this;
        }

        protected override void PrepareDefault()
        {
            // The default cycle lasts 1.0 regardless of level, so 40 per cycle gives 40 per second
            // before any divisor applies.
            Value = 1.0;
        }
    }
    
    public class ConveyorProductionPerCycle : ModifiableGameParameter<ConveyorProductionPerCycle>
    {
        private int level;
        private Mine mine;

        public ConveyorProductionPerCycle For(Mine mine, int level)
        {
            this.level = level;
            this.mine = mine;
            return this;
        }

        protected override void PrepareDefault()
        {
            // The default per-cycle amount comes from the mining config for the stored mine and
            // level.
            Value = Fetch<MiningConfig>().GetProductionAmountFor(mine, level);
        }
    }

    public class ConveyorProductionPerSecond : GameParameter
    {
        private Mine mine;

        public ConveyorProductionPerSecond For(Mine mine)
        {
            this.mine = mine;
            return this;
        }
        
        public override double Calculate()
        {
            // The level is read from the conveyor when Calculate runs, so both parameters use the
            // current level.
            var level = mine.Conveyor.Level;
            return Get<ConveyorProductionPerCycle>().For(mine, level).Calculate() /
                   Get<ConveyorCycleDuration>().For(level).Calculate();
        }
    }
}
