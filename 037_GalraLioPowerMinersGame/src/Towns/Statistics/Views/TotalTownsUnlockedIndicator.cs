/*
 * Shows how many towns are unlocked, counted over TownsManager.AllTowns each time the value is
 * requested and returned as an integer string.
 */
using System.Linq;
using strange.extensions.injector.impl;
using GalraLio.PowerMiners.Game.Miners.Views.Ui;
using GalraLio.PowerMiners.Game.Towns.Logic;

namespace GalraLio.PowerMiners.Game.Towns.Statistics.Views
{
	public class TotalTownsUnlockedIndicator : StatisticsIndicator
	{
		[Inject] public ITownsManager TownsManager { get; set; }

		protected override string GetValue()
		{
			return TownsManager.AllTowns.Count(town => town.Unlocked).ToString();
		}
	}
}
