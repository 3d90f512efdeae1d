/*
 * Window type with no behaviour of its own, tagged through WindowMeta as ConnectionLostWindow.
 */
using LanvoVel.Shared.Ui;

namespace LanvoVel.Shared.Ui.Windows
{
    [WindowMeta("ConnectionLostWindow")]
    public class ConnectionLostWindow : Window
    {
        
    }
}
