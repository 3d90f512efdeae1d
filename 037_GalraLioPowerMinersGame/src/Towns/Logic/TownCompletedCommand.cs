/*
 * Retain holds the command across the delay, and Release runs only after the window is created.
 * The indicator value is read once, and only the window creation uses the builder.
 */
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Windows;
using strange.extensions.command.impl;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    /// <summary>
    /// Waits 3 s after a town completes, then resolves the progress indicator and opens the town
    /// completed window.
    /// </summary>
    public class TownCompletedCommand : Command
    {
        [Inject]
        public Town Town { get; set; }
        
        [Inject]
        public ITownsManager TownsManager { get; set; }

        [Inject]
        public UiBuilder UiBuilder { get; set; }

        [Inject]
        public LazyInject<TownProgressIndicator> TownIndicator { get; set; }

        public override async void Execute()
        {
            // Keeps the command from being released while the await runs.
            Retain();
            await 3;
            
            var indicator = TownIndicator.Value;
            UiBuilder.CreateWindow<TownCompletedWindow>();
            Release();
        }
    }
}
