/*
 * Base for the task that hands out one daily login reward. Give runs the BeforeGive hook, plays
 * the animation named by the reward's AnimationId when the factory returns one, and then queues
 * the subclass's GiveInternal onto the main thread. Binder is readable by subclasses so they can
 * inject the tasks they create themselves.
 */
using System.Threading.Tasks;
using Fenradex.DailyLogin;
using Fenradex.DailyLogin.Domain;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.DailyLogin.Rewards.View.Animation;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    internal abstract class BaseDailyLoginRewardTask<TReward> : DailyLoginRewardTask where TReward : BaseDailyLoginReward
    {
        [Inject]
        public IInjectionBinder Binder
        {
            protected get;
            set;
        }

        [Inject]
        public IMainThreadDispatcher MainThreadDispatcher
        {
            private get;
            set;
        }

        [Inject]
        public IDailyLoginAnimationFactory AnimationFactory
        {
            private get;
            set;
        }

        protected readonly TReward RewardData;

        protected BaseDailyLoginRewardTask(TReward reward)
        {
            RewardData = reward;
        }

        public override DailyLoginReward Reward
        {
            get
            {
                return RewardData;
            }
        }

        public sealed override Task Give()
        {
            // ContinueWith with default options runs whether the earlier task succeeded, faulted
            // or was cancelled, so GiveInternal is still queued. The returned task completes once
            // the enqueue is done, not once GiveInternal has run.
            void Finish(Task continuation) => MainThreadDispatcher.Enqueue(GiveInternal);

            BeforeGive();
            
            View.Animation.DailyLoginAnimation animation = AnimationFactory.Create(RewardData.AnimationId);
            if (animation == null)
                return Task.CompletedTask.ContinueWith(Finish);

            Binder.injector.Inject(animation);
            
            return animation.Give(this).ContinueWith(Finish);
        }

        protected abstract void GiveInternal();

        protected virtual void BeforeGive()
        {
            
        }
    }
}
