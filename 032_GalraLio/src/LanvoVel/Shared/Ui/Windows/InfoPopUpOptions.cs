/*
 * The text ShowInfoPopUp hands an InfoPopUp, copied in by Prepare.
 */
namespace LanvoVel.Shared.Ui.Windows
{
    public class InfoPopUpOptions : IWindowOptions
    {
        public string Text { get; set; }
    }
}
