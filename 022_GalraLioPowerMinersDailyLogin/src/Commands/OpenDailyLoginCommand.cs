/*
 * Opens the daily login window only when a reward is available, and keeps the command alive until
 * the player closes that window.
 */
using Fenradex.DailyLogin;
using strange.extensions.command.impl;
using System.Threading.Tasks;
using GalraLio.PowerMiners.DailyLogin.Views;
using LanvoVel.Shared.Ui;


namespace GalraLio.PowerMiners.DailyLogin.Commands
{
    public sealed class OpenDailyLoginCommand : Command {
        [Inject]
        public IDailyLogin DailyLogin { private get; set; }
        
        [Inject]
        public UiBuilder UiBuilder { private get; set; }

        public override async void Execute() {
            if (!DailyLogin.IsNextRewardAvailable) {
                return;
            }

            // Retain holds the command open across the await, and Release runs only after the
            // window's Closed event completes the task.
            Retain();
            
            var tcs = new TaskCompletionSource<bool>();
            UiBuilder.CreateWindow<DailyLoginWindow>(UiRootType.Gameplay).Closed += () => {
                tcs.SetResult(true);
            };
            
            await tcs.Task;
            
            Release();
        }
    }
}
