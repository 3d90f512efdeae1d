/*
 * Starts the splash removal without retaining the command or passing a callback, so the command
 * finishes at once.
 */
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.Shared.Commands
{
    public class RemoveSplashQuicklyCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public Splash Splash { get; set; }
        
        public override void Execute()
        {
            Splash.Remove(0.8f);
        }
    }
}
