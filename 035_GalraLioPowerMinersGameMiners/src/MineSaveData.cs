/*
 * Save record for one mine: its index, one MineCellSaveData per cell, and the integer and double
 * progress values stored with it.
 */
using System.Collections.Generic;

namespace GalraLio.PowerMiners.Game.Miners {

	public class MineSaveData {
		public int Index { get; set; }
		
		public List<MineCellSaveData> Cells { get; set; }
		
		public int MergedMaximum { get; set; }
		
		public int LastBought { get; set; }
		
		public int ConveyorLevel { get; set; }
		public double LeftInConveyor { get; set; }
		public int MineLevel { get; set; }
	}
}
