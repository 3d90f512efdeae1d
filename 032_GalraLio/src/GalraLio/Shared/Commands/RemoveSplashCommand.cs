/*
 * Keeps the command retained until Splash.Remove calls back Release, so a command sequence waits
 * for the splash removal.
 */
using LanvoVel.Shared.Ui;
using UnityEngine;

namespace GalraLio.Shared.Commands
{
    public class RemoveSplashCommand : strange.extensions.command.impl.Command
    {
        [Inject]
        public Splash Splash { get; set; }
        
        public override void Execute()
        {
            Retain();
            Splash.Remove(Release, 0.9f);
        }
    }
}
