/*
 * A crate holding a miner on a mine cell, either rebuilt from save data or created with a type.
 * Serialize stores only the miner, so the cell and the type are not saved.
 */
namespace GalraLio.PowerMiners.Game.Miners.Crates
{
    public class Crate
    {
        public Miner Miner { get; private set; }

        public MineCell Cell { get; private set; }

        public CrateType Type { get; private set; }

        public Crate(CrateSaveData data, MineCell cell)
        {
            // Type is not restored here and keeps its default value, because the save data has no
            // type.
            Miner = new Miner(data.Miner);
            Cell = cell;
        }

        public Crate(Miner miner, MineCell cell, CrateType type)
        {
            this.Miner = miner;
            Cell = cell;
            Type = type;
        }

        public CrateSaveData Serialize()
        {
            return new CrateSaveData
            {
                Miner = Miner?.Serialize()
            };
        }
    }
}
