/*
 * Achievement task that counts how often a miner of a configured level is received in a configured
 * town. CanStarted checks the injected town and mine managers against the task data. After
 * Subscribe runs, each MinerReceived signal may add progress. UnSubscribe detaches it again. The
 * description is localized from the data's progress, level and town name.
 */
using Fenradex.ProgressTasks.Domain;
using GalraLio.Core.Shop;
using GalraLio.PowerMiners.Achievements;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.PowerMiners.Game.Towns.Logic;
using GalraLio.Shared.Localization;

namespace GalraLio.PowerMiners.Game.Achievements.Miners
{
    public sealed class AchievementMinerReceivedTask : AchievementBaseTask<AchievementMinerReceivedTaskData>
    {
        [Inject] public ITownsManager TownsManager { private get; set; }
        [Inject] public IMinesManager MinesManager { private get; set; }
        [Inject] public MinerReceived MinerReceived { private get; set; }

        public override bool CanStarted
        {
            get
            {
                var town = TownsManager?.GetTownByIndex(Data.TownId);
                // The mine is looked up with the same TownId value used for the town.
                var mine = MinesManager?.GetMineById(Data.TownId);

                // The task can start only when the town exists and is unlocked and the mine's
                // highest merged level has reached the target. A null manager or mine makes the
                // lifted comparison false.
                return town is { Unlocked: true } && mine?.MergedMaximum >= Data.MinerLevel;
            }
        }

        protected internal override void Subscribe()
        {
            base.Subscribe();
            
            MinerReceived.AddListener(OnMinerReceived);
        }

        protected internal override void UnSubscribe()
        {
            base.UnSubscribe();
            
            MinerReceived?.RemoveListener(OnMinerReceived);
        }

        private void OnMinerReceived(int level, string info, BuyShopItemInfo buyShopItemInfo)
        {
            // Miners received while a different town is current never count.
            if (TownsManager.GetCurrentTown().Index != Data.TownId)
                return;
                
            // Only an exact level match counts. With MinerLevel 5, receiving a level-6 miner adds
            // nothing.
            if (Data.MinerLevel == level)
            {
                IncrementProgress();
            }
        }

        protected internal override string GenerateDescription()
        {
            return L10n.Localize("achievementMinerReceived",
                Data.Progress,
                Data.MinerLevel, 
                TownsManager.GetTownByIndex(Data.TownId)?.Name ?? string.Empty);
        }
    }
}
