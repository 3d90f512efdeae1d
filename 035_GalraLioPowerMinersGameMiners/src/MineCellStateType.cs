/*
 * Marks whether a mine cell is still unavailable or already purchased.
 */
namespace GalraLio.PowerMiners.Game.Miners {

	public enum MineCellStateType {
		Unavailable,
		Purchased
	}
}
