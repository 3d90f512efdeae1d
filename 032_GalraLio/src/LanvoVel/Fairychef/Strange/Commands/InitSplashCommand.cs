/*
 * Command that initialises the injected Splash, which finds the scene's SplashView; Splash's Show
 * and Remove depend on this.
 */
using Fenradex.Shared;
using Fenradex.Shared.Ui;
using GalraLio.Shared.Ui.Components;
using LanvoVel.Player;
using LanvoVel.Shared.Ui;

namespace LanvoVel.Fairychef.Strange.Commands
{
    public class InitSplashCommand : strange.extensions.command.impl.Command
    {
        [Inject] public Splash Splash { get; set; }
        
        public override void Execute()
        {
            Splash.Init();
        }
    }
}
