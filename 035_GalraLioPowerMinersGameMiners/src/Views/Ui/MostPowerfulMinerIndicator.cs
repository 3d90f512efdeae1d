/*
 * On start, writes the highest MergedMaximum across unlocked mines into the TMP_Text on the same
 * object. The value is not refreshed afterwards.
 */
using System.Linq;
using GalraLio.PowerMiners.Game.Miners;
using UnityEngine;
using strange.extensions.mediation.impl;



namespace GalraLio.PowerMiners.Game.Miners.Views.Ui
{
    public class MostPowerfulMinerIndicator : View
    {
        [Inject]
        public IUnlockedMinesProvider MinesManager { get; set; }

        protected override void Start()
        {
            base.Start();

            var bestMinerLevel = MinesManager.GetUnlockedMines().Max(mine => mine.MergedMaximum);
            GetComponent<TMPro.TMP_Text>().SetText(bestMinerLevel.ToString());
        }
    }
}
