/*
 * Goal that accepts a reward only when the reward's type equals the type set on this component.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Audio;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards
{
    public class SimpleRewardGoal : RewardGoal
    {
        [UsedImplicitly, EditorAssigned, SerializeField]
        private RewardType type;

        public override bool CanAccept(Reward reward)
        {
            return reward.Type == type;
        }
    }
}
