/*
 * Base type for reward animations, whose Give returns a task that callers await until it finishes.
 */
using System.Threading.Tasks;
using Fenradex.DailyLogin;

namespace GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation {

    public abstract class DailyLoginAnimation {
        protected internal abstract Task Give(DailyLoginRewardTask task);
    }
}
