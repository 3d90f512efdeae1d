using GalraLio.Shared.Views.UI;

namespace GalraLio.PowerMiners.Game.Miners.Views
{
    /// <summary>
    /// A place a dragged miner can be dropped on: a drag goal of the UI drag system.
    /// </summary>
    public interface IMinerDragGoal : IUiDragGoal
    {
        /// <summary>
        /// False when the miner is refused and goes back to its cell.
        /// </summary>
        bool InteractWith(Miner miner);
    }
}
