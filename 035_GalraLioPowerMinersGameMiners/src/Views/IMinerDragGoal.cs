namespace GalraLio.PowerMiners.Game.Miners.Views
{
    /// <summary>
    /// A place a dragged miner can be dropped on.
    /// </summary>
    public interface IMinerDragGoal
    {
        /// <summary>
        /// False when the miner is refused and goes back to its cell.
        /// </summary>
        bool InteractWith(Miner miner);
    }
}
