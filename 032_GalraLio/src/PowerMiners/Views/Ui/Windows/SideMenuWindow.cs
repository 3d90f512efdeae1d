/*
 * Side menu window with a transparent background that closes on a background click and also closes
 * itself when another window starts opening.
 */
using GalraLio.Shared.Ui.Components;
using LanvoVel.Player;
using LanvoVel.Shared.Ui;
using LanvoVel.Shared.Ui.Windows;
using UnityEngine;
using UnityEngine.UI;

namespace PowerMiners.Views.Ui.Windows
{
    [WindowMeta("SideMenuWindow")]
    public class SideMenuWindow : Window
    {
        public override bool TransparentBack => true;
        public override bool CloseOnBackgroundClick => true;

        protected override void Start()
        {
            base.Start();
            
            // Subscribed in Start and removed in BeforeClosing, so the listener does not outlive
            // the menu's close.
            WindowOpening.AddListener(OnWindowOpening);
        }

        private void OnWindowOpening(Window obj)
        {
            // The argument is ignored: any window whose opening is dispatched after Start closes
            // the menu.
            Close();
        }
        
        protected override void BeforeClosing()
        {
            base.BeforeClosing();
            
            WindowOpening.RemoveListener(OnWindowOpening);
        }
    }


    public class SideMenuWindowOpener : WindowOpener<SideMenuWindow>
    {
        
    }
}
