using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Miners.Views.Ui.Windows
{
    public class NewUpgradePopUpOptions : IWindowOptions
    {
        /// <summary>
        /// Localization key of the text.
        /// </summary>
        public string Text { get; set; }

        public Sprite Icon { get; set; }
    }
}
