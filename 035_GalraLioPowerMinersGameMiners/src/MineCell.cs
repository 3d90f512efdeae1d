/*
 * Models one mine cell: its purchase state, an optional miner or crate and a reservation flag, and
 * announces changes through injected signals. A cell is built with a starting state, can be filled
 * from save data by ApplyProgress, and Start then dispatches CellInitialized. Unblock switches the
 * state to Purchased and dispatches CellPurchased followed by CellBecomeEmpty. Serialize writes
 * the state, miner and crate into MineCellSaveData, the same shape ApplyProgress reads back.
 */
using System;
using GalraLio.PowerMiners.Game.Miners.Crates;
using strange.extensions.injector.api;
using strange.extensions.signal.impl;

namespace GalraLio.PowerMiners.Game.Miners {

	public class CellInitialized : Signal<MineCell> { }

	public class CellPurchased : Signal<MineCell> { }

	public class CellBecomeEmpty : Signal<MineCell> { }

	public class CellAvailableToPurchase : Signal<MineCell> { }

	public class TryPurchaseCell : Signal<MineCell> { }

	public class MineCell {
		private MineCellState state;
		private bool reserved;

		[Inject] public CellInitialized CellInitialized { get; set; }
		[Inject] public CellPurchased CellPurchased { get; set; }
		[Inject] public CellBecomeEmpty CellBecomeEmpty { get; set; }

		[Inject] public IInjectionBinder Binder { get; set; }

		public MineCellStateType StateType => state.Type;

		public int Id { get; }
		public Mine Mine { get; }
		public Miner Miner { get; private set; }
		public Crate Crate { get; private set; }

		public bool Purchased => state.Type == MineCellStateType.Purchased;
		/// <summary>
		/// A reserved cell counts as occupied even with no miner or crate, so Reserve keeps it out
		/// of emptiness checks until CancelReservation clears the flag.
		/// </summary>
		public bool IsEmpty => Miner == null && Crate == null && !reserved;

		public MineCell(Mine mine, int id, MineCellStateType stateType) {
			Mine = mine;
			Id = id;
			state = MineCellState.Prepare(stateType);
		}

		public void Reserve() {
			reserved = true;
		}

		public void CancelReservation() {
			reserved = false;
		}

		public void PlaceMiner(Miner miner) {
			// Placing a miner drops any crate on the cell, while the reservation flag is left
			// untouched here.
			Crate = null;
			Miner = miner;
		}

		public void RemoveMiner() {
			Miner = null;
			// Only removing a miner signals CellBecomeEmpty; PlaceCrate and CancelReservation
			// dispatch nothing.
			CellBecomeEmpty.Dispatch(this);
		}

		public void PlaceCrate(Crate crate) {
			Crate = crate;
		}

		public void Unblock() {
			state = MineCellState.Prepare(MineCellStateType.Purchased);
			CellPurchased.Dispatch(this);
			CellBecomeEmpty.Dispatch(this);
		}

		public MineCellSaveData Serialize() {
			return new MineCellSaveData {
				Id = Id,
				State = state.Type,
				Miner = Miner?.Serialize(),
				Crate = Crate?.Serialize()
			};
		}

		public void Start() {
			CellInitialized.Dispatch(this);
		}

		public override string ToString() {
			return string.Format("Mine #{0}", Id);
		}

		// ApplyProgress inflate State, Miner and Crate from Save data.
		public void ApplyProgress(MineCellSaveData data) {
			// Only a saved Purchased state overrides; any other saved state keeps the state passed
			// to the constructor.
			if (data.State == MineCellStateType.Purchased) {
				state = MineCellState.Prepare(MineCellStateType.Purchased);
			}

			if (data.Miner != null) {
				var miner = new Miner(data.Miner);
				miner.Place(this);
			}

			if (data.Crate != null) {
				Crate = new Crate(data.Crate, this);
			}
		}
	}

	public class MineCellSaveData {
		public int Id { get; set; }

		public MineCellStateType State { get; set; }

		public MinerSaveData Miner { get; set; }

		public CrateSaveData Crate { get; set; }
	}
}
