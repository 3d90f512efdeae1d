/*
 * Picks one cell from a list through a replaceable delegate: Init installs a random pick,
 * ChangeChooserTo swaps in another rule and ResetToDefault restores random. Chooser stays null
 * until Init or ChangeChooserTo runs.
 */
using System;
using System.Collections.Generic;
using LanvoVel.Shared.Utils;

namespace GalraLio.PowerMiners.Game.Miners {
	
	public class ConfigurableCellChooser : ICellChooser {
		private Func<List<MineCell>, MineCell> Chooser;

		[PostConstruct]
		public void Init() {
			ResetToDefault();
		}

		public void ChangeChooserTo(Func<List<MineCell>, MineCell> func) {
			Chooser = func;
		}

		public void ResetToDefault() {
			Chooser = list => list.RandomElement();
		}
		
		public MineCell ChooseFrom(List<MineCell> cells) {
			return Chooser(cells);
		}
	}
}
