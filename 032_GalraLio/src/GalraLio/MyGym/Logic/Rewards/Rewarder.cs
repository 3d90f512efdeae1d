/*
 * Grants rewards and routes their presentation. Every overload wraps its input in RewardOptions
 * and funnels into GiveRewards(List), which gives each reward in order and then shows one popup
 * for those whose PopUp is activated. VisualRewarder is read through Value only when particles or
 * a popup are needed.
 */
using System.Collections.Generic;
using System.Linq;
using strange.extensions.injector.api;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;

namespace GalraLio.MyGym.Logic.Rewards
{
    public class Rewarder : IRewarder
    {
        [Inject]
        public LazyInject<IVisualRewarder> VisualRewarder { get; set; }

        [Inject] public IInjectionBinder Binder { get; set; }

        public void GiveReward(Reward reward)
        {
            GiveRewards(new List<RewardOptions> {new RewardOptions {Reward = reward}});
        }

        public void GiveReward(RewardOptions rewardOptions)
        {
            GiveRewards(new List<RewardOptions> {rewardOptions});
        }

        public void GiveRewards(params Reward[] rewards)
        {
            GiveRewards(rewards.Select(reward => new RewardOptions {Reward = reward}).ToList());
        }

        public void GiveRewards(List<RewardOptions> rewards)
        {
            foreach (var optional in rewards)
            {
                // Injection must come before giving, because Reward.Give dispatches through its
                // injected SaveRequested signal.
                Binder.injector.Inject(optional.Reward);
                GiveSingleReward(optional);
            }
    
            // One popup covers all popup-enabled rewards, placed at the first such reward's
            // position and scale; the positions and scales of the others are ignored.
            var visualRewards = rewards.Where(options => options.PopUp.Activated).ToList();
            if (visualRewards.Any())
            {
                var firstReward = visualRewards.First();
                VisualRewarder.Value.ShowRewardsPopup(
                    firstReward.PopUp.Position, firstReward.PopUpScale, visualRewards.Select(options => options.Reward).ToArray());
            }
        }

        void GiveSingleReward(RewardOptions rewardOptions)
        {
            Reward reward = rewardOptions.Reward;

            // Default RewardOptions have Particles activated, so a bare Reward passed to
            // GiveReward goes to GiveRewardWithParticles; only options with Particles deactivated,
            // such as OptionalPosition.Empty, are given directly here.
            if (!rewardOptions.Particles.Activated)
            {
                reward.Give();
                return;
            }

            VisualRewarder.Value.GiveRewardWithParticles(rewardOptions);
        }
    }
}
