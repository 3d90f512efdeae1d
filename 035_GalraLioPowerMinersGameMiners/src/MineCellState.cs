/*
 * Maps each MineCellStateType to a state object whose Type reports that value back. Prepare builds
 * a new instance on every call and throws ArgumentOutOfRangeException for any type other than
 * Unavailable and Purchased.
 */
using System;

namespace GalraLio.PowerMiners.Game.Miners {

	public abstract class MineCellState {
		public abstract MineCellStateType Type { get; }

		public static MineCellState Prepare(MineCellStateType type) {
			switch (type) {
				case MineCellStateType.Unavailable:
					return new CellUnavailableState();
				case MineCellStateType.Purchased:
					return new CellPurchasedState();
				default:
					throw new ArgumentOutOfRangeException(nameof(type), type, null);
			}
		}
	}

	public class CellUnavailableState : MineCellState {
		public override MineCellStateType Type => MineCellStateType.Unavailable;
	}
	
	public class CellPurchasedState : MineCellState {
		public override MineCellStateType Type => MineCellStateType.Purchased;
	}
}
