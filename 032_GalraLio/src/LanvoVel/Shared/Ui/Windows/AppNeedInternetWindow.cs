/*
 * Popup window that CheckInternetCommand keeps open while no connection is verified.
 */
using LanvoVel.Shared.Ui;

namespace LanvoVel.Shared.Ui.Windows
{
    [WindowMeta("AppNeedInternetWindow")]
    public class AppNeedInternetWindow : Window
    {
        public override bool IsPopup => true;
    }
}
