/*
 * Config for free miner upgrades: a placement, a purchase threshold, a probability, and a table
 * mapping a level to MinerLevel and MinerUpLevel values.
 */
namespace GalraLio.PowerMiners.Game.Miners.Configs
{
    public class MinerFreeUpgradeConfig
    {
        public string Placement { get; set; }
        public int PurchasesThreshold { get; set; }
        public float Probability { get; set; }
        public MinerFreeUpgradeConfigItem[] Upgrades { get; set; }
    }

    public class MinerFreeUpgradeConfigItem
    {
        public int Level { get; set; }
        public int MinerLevel { get; set; }
        public int MinerUpLevel { get; set; }
    }
}
