/*
 * Exit confirmation window: Exit dispatches the quit signal with false, while Cancel and another
 * back press both close the window.
 */
using JetBrains.Annotations;
using GalraLio.Shared.Strange;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;

namespace GalraLio.MyGym.View.UI.Utils
{
    [WindowMeta("ExitWindow")]
    public class ExitWindow : Window
    {
        [Inject]
        public QuitFromApp QuitFromApp { get; set; }
        
        [UsedImplicitly]
        public void Exit()
        {
            QuitFromApp.Dispatch(false);
        }
        
        [UsedImplicitly]
        public void Cancel()
        {
            Close();
        }

        public override void OnBackPressed()
        {
            Close();
        }
    }
}
