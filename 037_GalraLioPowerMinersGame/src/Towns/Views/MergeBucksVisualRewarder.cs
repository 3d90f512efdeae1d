/*
 * Shows a gold reward rising from a miner's cell. It looks up that cell's view in the mine field
 * and takes the position of its reward pop-up anchor. It then hands the amount, wrapped as a gold
 * currency reward labelled "Merge", to the injected rewarder.
 */
using GalraLio.MyGym.Logic.Currencies;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Miners;
using GalraLio.PowerMiners.Game.Miners.Views;
using GalraLio.Shared.Utils;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Wallet.Currencies.Rewards;
using GalraLio.Utils;
using JetBrains.Annotations;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Views
{
    public class MergeBucksVisualRewarder : InjectableView<MergeBucksVisualRewarder>
    {
        [SerializeField, EditorAssigned] private MineFieldView mineField;
        
        [Inject] public IRewarder Rewarder { get; set; }
        
        public void GiveRewardAboveMiners(Miner miner, Amount amount)
        {
            Vector3 position = mineField.GetView(miner.Cell, false).RewardsPopUpAnchor.transform.position;
            // The same world position drives both the reward particles and the pop-up.
            var rewardInformation = OptionalPosition.AtPosition(position);
            var currencyReward = new CurrencyReward(CurrencyExt.Of<Gold>(amount), "Merge", false);
            var rewardOptions = new RewardOptions
            {
                Reward = currencyReward,
                Particles = rewardInformation,
                PopUp = rewardInformation
            };
            Rewarder.GiveReward(rewardOptions);
        }
    }
}
