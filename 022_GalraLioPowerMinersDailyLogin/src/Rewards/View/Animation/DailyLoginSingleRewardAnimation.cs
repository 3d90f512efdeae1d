/*
 * Shows one reward window with the reward's icon and description, and returns a task that finishes
 * when the window starts closing.
 */
using System.Threading.Tasks;
using Fenradex.DailyLogin;
using GalraLio.Shared.Views.Ui;
using GalraLio.PowerMiners.DailyLogin.Views;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation {

    public sealed class DailyLoginSingleRewardAnimation : DailyLoginAnimation {
        [Inject]
        public UiBuilder UiBuilder { private get; set; }
        
        protected internal override Task Give(DailyLoginRewardTask task) {
            // A reward that does not derive from BaseDailyLoginReward shows nothing, and the task
            // completes at once.
            if (!(task.Reward is BaseDailyLoginReward reward)) {
                return Task.CompletedTask;
            }
            
            var tcs = new TaskCompletionSource<bool>();
            UiBuilder.CreateWindowWithOptions<DailyLoginRewardWindow>(new DailyLoginRewardWindowOptions {
                Icon = Icons.Get<DailyLoginIcons>().IconById(reward.IconId),
                Description = reward.Description,
                
                BeforeClosing = () => {
                    // This runs from the window's BeforeClosing, so awaiting code resumes while
                    // the window is still closing.
                    tcs.SetResult(true);
                }
            }, UiRootType.Gameplay);
            return tcs.Task;
        }
    }
}
