/*
 * Root save record for all mines. LastVisits maps each mine's index to its last visit time and
 * starts empty.
 */
using System;
using System.Collections.Generic;
using GalraLio.Shared.Saves.Data.Components;

namespace GalraLio.PowerMiners.Game.Miners
{
	[SaveComponent(nameof(Mines))]
	public class MinesSaveData : IComponentSave
	{
		public List<MineSaveData> Mines { get; set; }
		public int CurrentMineId { get; set; }
		public Dictionary<int, DateTime> LastVisits { get; set; } = new Dictionary<int, DateTime>();
	}
}
