/*
 * Gift box reward that bundles other rewards and may also drop a miner. The task records the
 * current mine's index and merged maximum before the animation plays. Then, on the main thread, it
 * gives every nested reward and drops a crate holding a miner of that level, repeating everything
 * Amount times.
 */
using Fenradex.DailyLogin;
using strange.extensions.injector.api;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Crates;
using GalraLio.PowerMiners.Game.Miners.Views.Game;

namespace GalraLio.PowerMiners.DailyLogin.Rewards
{
    public sealed class DailyLoginGiftBoxReward : BaseDailyLoginReward
    {
        public int Amount
        {
            get;
            set;
        }

        public override string IconId
        {
            get
            {
                return $"daily.login.GiftBox";
            }
        }

        public override string Description
        {
            get
            {
                // A multiplier appears only for more than one box: 3 shows "3X", and 1 or less
                // shows nothing.
                return Amount > 1 ? $"{Amount}X" : string.Empty;
            }
        }

        public BaseDailyLoginReward[] Rewards
        {
            get;
            set;
        }

        public override DailyLoginRewardTask GenerateTask()
        {
            return new DailyLoginGiftBoxRewardTask(this);
        }
    }

    internal sealed class DailyLoginGiftBoxRewardTask : BaseDailyLoginRewardTask<DailyLoginGiftBoxReward>
    {
        [Inject]
        public IMinesManager MinesManager
        {
            private get;
            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            set;
        }

        [Inject]
        public Game.Miners.Views.MinerReceived MinerReceived
        {
            private get;
            // ReSharper disable once UnusedAutoPropertyAccessor.Local
            set;
        }
        
        public int? MinerLvl
        {
            get;
            private set;
        }

        public int? MineId
        {
            get;
            private set;
        }

        public DailyLoginGiftBoxRewardTask(DailyLoginGiftBoxReward reward)
                : base(reward)
        {
        }

        /// <summary>
        /// This runs inside Give before the animation, so the mine and level are taken from the
        /// state at that moment, not from when GiveInternal later runs.
        /// </summary>
        protected override void BeforeGive()
        {
            base.BeforeGive();
            var mine = MinesManager.GetCurrentMine();
            MinerLvl = mine.MergedMaximum;
            MineId = mine.Index;
        }

        protected override void GiveInternal()
        {
            void GiveOne()
            {
                // Each nested reward gets its own task, injected through the shared binder. Its
                // Give is started but not awaited, so each nested reward plays its own animation
                // lookup and queues its own GiveInternal.
                foreach (BaseDailyLoginReward reward in RewardData.Rewards)
                {
                    DailyLoginRewardTask task = reward.GenerateTask();
                    Binder.injector.Inject(task);
                    task.Give();
                }

                // Without both the mine id and the level, the crate drop and the MinerReceived
                // dispatch are skipped, but the nested rewards have already been given.
                if (!MineId.HasValue || !MinerLvl.HasValue)
                    return;

                MinesManager.GetMineById(MineId.Value)
                    .DropCrate(new Miner(MinerLvl.Value), CrateType.Regular, CrateOrigin.DailyLogin, true);
                MinerReceived.Dispatch(MinerLvl.Value, "dailyLogin", null);
            }

            // Amount counts whole boxes: 2 gives every nested reward twice and drops two crates,
            // and 0 or less gives nothing.
            for (int i = 0; i < RewardData.Amount; i++)
            {
                GiveOne();
            }
        }
    }
}
