/*
 * Shows the subscription reward window when a gem reward is due, and keeps the command alive until
 * that window closes.
 */
using System.Threading.Tasks;
using Fenradex.Shop.Subscription.Logic;
using Fenradex.Shop.Subscription.Views;
using strange.extensions.command.impl;
using LanvoVel.Shared.Ui;

namespace Fenradex.Shop.Subscription.Commands
{
    public sealed class CollectSubscriptionEarningsCommand : Command
    {
        [Inject]
        public ISubscriptionManager SubscriptionManager { private get; set; }

        [Inject]
        public UiBuilder UiBuilder { private get; set; }

        public override async void Execute()
        {
            if (!SubscriptionManager.GemReward.HasValue)
            {
                return;
            }

            // Retain must come before the await, because async void Execute returns to its caller
            // at that point; Release runs once the window's Closed handler completes the task.
            Retain();
            var tcs = new TaskCompletionSource<bool>();
            var window = UiBuilder.CreateWindow<SubscriptionRewardWindow>(UiRootType.Windows);
            window.Closed += () => { tcs.SetResult(true); };
            await tcs.Task;
            Release();
        }
    }
}
