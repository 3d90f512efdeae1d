/*
 * Animation that does nothing: it returns an already completed task, so awaiting callers continue
 * at once.
 */
using System.Threading.Tasks;
using Fenradex.DailyLogin;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation {

    public sealed class DailyLoginEmptyAnimation : DailyLoginAnimation {
        protected internal override Task Give(DailyLoginRewardTask task) => Task.CompletedTask;
    }
}
