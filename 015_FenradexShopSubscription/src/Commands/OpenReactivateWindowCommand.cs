/*
 * Opens the subscription reactivate window and releases the command at once, without waiting for
 * the window to close.
 */
using Fenradex.Shop.Subscription.Views;
using strange.extensions.command.impl;
using LanvoVel.Shared.Ui;

namespace Fenradex.Shop.Subscription.Commands
{
    internal sealed class OpenReactivateWindowCommand : Command
    {
        [Inject]
        public UiBuilder UiBuilder { private get; set; }

        public override void Execute()
        {
            UiBuilder.CreateWindow<SubscriptionReactivateWindow>(UiRootType.Windows);
            Release();
        }
    }
}
