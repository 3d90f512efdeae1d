/*
 * Reward that activates a bonus described by a BonusDescriptor. The reward holds the descriptor
 * and builds its display text from the descriptor's duration. Its task, made by GenerateTask,
 * turns the descriptor into a Bonus using game parameters and activates it at once when given.
 */
using System;
using Fenradex.DailyLogin;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Game.Miners.Bonuses;
using GalraLio.PowerMiners.Game.Miners.Parameters;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    public sealed class DailyLoginBonusReward : BaseDailyLoginReward
    {
        public override string IconId
        {
            get
            {
                return $"daily.login.DoubleEarnings";
            }
        }

        public override string Description
        {
            get
            {
                // The duration in seconds is shown in days once it reaches a whole day, otherwise
                // in hours. For example, 86400 gives the days label with 1, 129600 the days label
                // with 1.5, and 7200 the hours label with 2.
                TimeSpan timeSpan = TimeSpan.FromSeconds(Bonus.Duration.DurationSeconds);
                // ReSharper disable once ConvertIfStatementToReturnStatement
                if (timeSpan.TotalDays >= 1)
                    return L10n.Localize("labelMinerTimeWarpShopItemDescDays", timeSpan.TotalDays);

                return L10n.Localize("labelMinerTimeWarpShopItemDescHours", timeSpan.TotalHours);
            }
        }

        public BonusDescriptor Bonus
        {
            get;
            set;
        }

        public override DailyLoginRewardTask GenerateTask()
        {
            return new DailyLoginBonusRewardTask(this);
        }
    }

    internal sealed class DailyLoginBonusRewardTask : BaseDailyLoginRewardTask<DailyLoginBonusReward>
    {
        [Inject]
        public IGameParameterProvider GameParameterProvider
        {
            private get;
            set;
        }

        [Inject]
        public IBonusActivator BonusActivator
        {
            private get;
            set;
        }

        public DailyLoginBonusRewardTask(DailyLoginBonusReward reward)
                : base(reward)
        {
        }

        protected override void GiveInternal()
        {
            // The descriptor is resolved against the injected parameter provider first, and the
            // resulting Bonus is what gets activated.
            Bonus bonus = RewardData.Bonus.PrepareBonus(GameParameterProvider);
            BonusActivator.ActivateNow(bonus, null);
        }
    }
}
