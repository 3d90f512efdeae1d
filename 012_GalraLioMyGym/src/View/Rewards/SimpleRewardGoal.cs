using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards {
    /// <summary>
    /// Простой <see cref="RewardGoal"/> который принимает награду определённого вида
    /// </summary>
    public class SimpleRewardGoal : RewardGoal {
        [SerializeField, EditorAssigned]
        private RewardType type;

        /// <summary>
        /// Accepts only rewards whose Type equals the type set in the inspector.
        /// </summary>
        public override bool CanAccept(Reward reward) => reward.Type == this.type;
    }
}
