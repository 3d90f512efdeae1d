using System;
using System.Collections.Generic;

namespace GalraLio.PowerMiners.Game.Miners {

	/// <summary>
	/// Picks the cell a crate drops into.
	/// </summary>
	public interface ICellChooser {
		void ChangeChooserTo(Func<List<MineCell>, MineCell> func);
		void ResetToDefault();
		MineCell ChooseFrom(List<MineCell> cells);
	}
}
