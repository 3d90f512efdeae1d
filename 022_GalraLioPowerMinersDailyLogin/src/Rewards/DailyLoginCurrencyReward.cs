/*
 * Reward that adds an amount of one currency. The reward stores the amount and currency type and
 * shows the amount as its description. Its task wraps them in a CurrencyReward and passes that to
 * the injected rewarder once the base task's animation step has finished.
 */
using Fenradex.DailyLogin;
using strange.extensions.injector.api;
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    public sealed class DailyLoginCurrencyReward : BaseDailyLoginReward
    {
        public int Amount
        {
            get;
            set;
        }

        public CurrencyType CurrencyType
        {
            get;
            set;
        }

        public override string IconId
        {
            get
            {
                // The icon id appends the CurrencyType's string form to the fixed prefix, so each
                // currency looks up its own icon.
                return $"daily.login.{CurrencyType}";
            }
        }

        public override string Description
        {
            get
            {
                return Amount.ToString();
            }
        }

        public override DailyLoginRewardTask GenerateTask()
        {
            return new DailyLoginCurrencyRewardTask(this);
        }
    }

    internal sealed class DailyLoginCurrencyRewardTask : BaseDailyLoginRewardTask<DailyLoginCurrencyReward>
    {
        [Inject]
        public IRewarder Rewarder
        {
            private get;
            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            set;
        }

        private const string RewardInfo = "daily.login";

        public DailyLoginCurrencyRewardTask(DailyLoginCurrencyReward reward)
                : base(reward)
        {
        }

        protected override void GiveInternal()
        {
            // Amount.Of(CurrencyType) builds the currency value, and the reward carries the
            // RewardInfo string alongside it.
            Rewarder.GiveReward(new CurrencyReward(RewardData.Amount.Of(RewardData.CurrencyType), RewardInfo));
        }
    }
}
