/*
 * Base class for the achievement tasks below. It adds a gem payout on top of whatever the
 * inherited GiveToPlayer does.
 */
using Fenradex.Achievements;
using Fenradex.ProgressTasks.Domain;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.Achievements
{
    public abstract class AchievementBaseTask<TTaskData>: AchievementTask<TTaskData>
        where TTaskData: ProgressTaskData, new()
    {
        [Inject]
        public IRewarder Rewarder { private get; set; }

        protected internal sealed override void GiveToPlayer()
        {
            base.GiveToPlayer();
            // Runs after the base call. The reward source label is "Achievement." followed by the
            // task Id.
            Rewarder.GiveReward(new CurrencyReward(Data.Gems.Of<Gems>(), $"Achievement.{Id}"));
        }
    }
}
