/*
 * Decides what dropping a miner on a mine cell does: send it back, move it into an empty cell,
 * merge it with the occupant or swap with it. Moving and merging are each gated by
 * MinerRestrictions.
 */
using GalraLio.PowerMiners.Game.Miners.Configs;
using strange.extensions.command.impl;

namespace GalraLio.PowerMiners.Game.Miners.Views.Commands
{
    public class TryMoveMinerToCellCommand : Command
    {
        [Inject]
        public Miner Miner { get; set; }
        [Inject]
        public MineCell Cell { get; set; }
        [Inject]
        public MinerRestrictions MinerRestrictions { get; set; }
        [Inject]
        public ResetMinersMovement ResetMinersMovement { get; set; }

        [Inject]public IMinesManager MinesManager { get; set; }
        [Inject]public MiningConfig Config { get; set; }
        
        public override void Execute()
        {
            // Dropping on its own cell, on an unbought cell, on a cell holding a crate, or onto a
            // miner that is working always sends the miner back.
            if (Miner.Cell == Cell || !Cell.Purchased || Cell.Crate != null || (Cell.Miner != null && Cell.Miner.IsWorking))
            {
                ResetMinersMovement.Dispatch(Miner);
                return;
            }

            if (Cell.IsEmpty)
            {
                if (MinerRestrictions.MovingForbidden)
                {
                    ResetMinersMovement.Dispatch(Miner);
                    return;
                }
                
                Miner.MoveToCell(Cell);
                return;
            }

            if (MinerRestrictions.MergingForbidden)
            {
                ResetMinersMovement.Dispatch(Miner);
                return;
            }

            // When the occupant cannot merge with the dragged miner, the two trade places instead.
            if (Cell.Miner != null && !Cell.Miner.TryMergeWith(Miner))
            {
                Miner.SwapWith(Cell.Miner);
            }
        }
    }
}
