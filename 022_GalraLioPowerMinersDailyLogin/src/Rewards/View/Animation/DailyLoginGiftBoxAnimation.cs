/*
 * Shows a gift box reward as a chain of windows, one per unit of the box's amount, and each window
 * lists the box's items with their icons. Give returns early when the task or its reward is not a
 * gift box type.
 */
using System.Linq;
using System.Threading.Tasks;
using Fenradex.DailyLogin;
using GalraLio.Shared.Views.Ui;
using GalraLio.PowerMiners.DailyLogin.Views;
using LanvoVel.Shared.Ui;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation {

    public sealed class DailyLoginGiftBoxAnimation : DailyLoginAnimation {
        [Inject]
        public UiBuilder UiBuilder { private get; set; }
        
        protected internal override async Task Give(DailyLoginRewardTask task) {
            if (!(task is DailyLoginGiftBoxRewardTask giftTask)) {
                return;
            }

            if (!(giftTask.Reward is DailyLoginGiftBoxReward giftBox)) {
                return;
            }
            
            // Each window opens only after the previous one starts closing. An Amount of 0 or less
            // shows no window, and the task completes at once.
            for (var index = 0; index < giftBox.Amount; index++) {
                await GiveItem(giftTask, giftBox);
            }
        }
        
        private Task GiveItem(DailyLoginGiftBoxRewardTask giftTask, DailyLoginGiftBoxReward giftBox) {
            var tcs = new TaskCompletionSource<bool>();
            UiBuilder.CreateWindowWithOptions<DailyLoginGiftBoxWindow>(new DailyLoginGiftBoxWindowOptions {
                Items = giftBox.Rewards.Select(
                    it => new DailyLoginGiftBoxItem(it.Description, Icons.Get<DailyLoginIcons>().IconById(it.IconId))),
                
                MinerLevel = giftTask.MinerLvl,
                MineId = giftTask.MineId,
                
                BeforeClosing = () => {
                    // Completing the task here lets the loop in Give move on to the next window.
                    tcs.SetResult(true);
                }
            }, UiRootType.Gameplay);
            return tcs.Task;
        }
    }
}
