/*
 * Shows the sum of building levels across unlocked towns only, as a string; locked towns add
 * nothing, and no unlocked towns gives "0".
 */
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Game.Towns.Logic;
using strange.extensions.injector.impl;
using System.Linq;

namespace GalraLio.PowerMiners.Game.Towns.Statistics.Views
{
	public class TotalBuildingsIndicator : StatisticsIndicator
	{
		[Inject] public ITownsManager TownsManager { get; set; }

		protected override string GetValue()
		{
			return TownsManager.AllTowns.Where(town => town.Unlocked).SelectMany(town => town.Buildings).Sum(building => building.Level).ToString();
		}
	}
}
