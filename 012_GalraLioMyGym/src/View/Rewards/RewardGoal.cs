/*
 * Base for targets that flying reward items land on. VisualRewarder picks one by CanAccept and
 * IsHidden and calls OnAnimationStart; items then call Punch on each hit and FinishAnimation once
 * at the end.
 */
using System;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards {
    /// <summary>
    /// Цель куда долетают награды
    /// Может проигрывать анимацию при попадании в неё награды
    /// </summary>
    public abstract class RewardGoal : MonoBehaviour {
        [SerializeField, EditorAssigned, Range(0.05f, 1f)]
        protected float time = 1f;
        [SerializeField, EditorAssigned]
        protected AnimationCurve scaleCurve;
        [SerializeField, EditorAssigned, Range(1f, 2f)]
        protected float scale;

        public event Action<RewardOptions> OnAnimationCompleted;

        public virtual bool IsHidden => false;

        public Vector3 GoalPosition { get; protected set; }

        /// <summary>
        /// By default a goal accepts nothing, so subclasses must override CanAccept to be chosen.
        /// </summary>
        public virtual bool CanAccept(Reward reward) => false;

        public virtual void Punch() {
            transform.Punch(1f, 0.1f, 0.2f);
        }

        public virtual void OnAnimationStart() {
            GoalPosition = transform.position;
            // Subscribers are cleared here, so callers must attach their OnAnimationCompleted
            // handler after calling this method.
            OnAnimationCompleted = null;
        }

        internal void FinishAnimation(RewardOptions rewardOptions) {
            this.OnAnimationCompleted?.Invoke(rewardOptions);
        }

        public virtual void Init() {

        }
    }
}
