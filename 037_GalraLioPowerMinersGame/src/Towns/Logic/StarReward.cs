/*
 * Star reward that uses the default star icon and one particle; granting it asks the injected
 * TownProgressIndicator to recalculate town progress.
 */
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.PowerMiners.Game.Towns.Views.Ui.Components;
using GalraLio.Shared.Utils.Amounts;
using GalraLio.Shared.Views.Ui;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.PowerMiners.Game.Towns.Logic
{
    public class StarReward : Reward
    {
        public StarReward(Amount amount) : base(amount)
        {
        }
        
        [Inject]
        public LazyInject<TownProgressIndicator> Progress { get; set; }

        public override RewardType Type => RewardType.Star;

        public override Sprite Icon => Icons.Get<DefaultIcons>().StarIcon;

        public override int Particles => 1;

        /// <summary>
        /// The indicator is read through Progress.Value when the reward is given.
        /// </summary>
        protected override void GiveInternal() => Progress.Value.RecalculateProgress();
    }
}
