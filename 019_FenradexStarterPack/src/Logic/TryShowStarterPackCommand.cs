/*
 * A command that opens the starter pack popup only when the provider reports it available, and
 * stays alive until that window closes.
 */
using Fenradex.StarterPack.Views.Windows;
using strange.extensions.command.impl;
using LanvoVel.Shared.Ui;

namespace Fenradex.StarterPack.Logic
{
    public class TryShowStarterPackCommand : Command
    {
        [Inject] public IStarterPackProvider StarterPackProvider { get; set; }
        [Inject] public UiBuilder UiBuilder { get; set; }

        public override void Execute()
        {
            if (!StarterPackProvider.IsStarterPackAvailable)
            {
                return;
            }

            // Retain keeps the command running past Execute; Release, hooked to the window's
            // Closing event, ends it.
            Retain();

            UiBuilder
                .CreateWindow<StarterPackWindow>(UiRootType.StaticPopupLow)
                .Closing += Release;
        }
    }
}
