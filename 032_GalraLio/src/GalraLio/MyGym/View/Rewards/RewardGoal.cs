/*
 * Base type for on-screen targets that flying reward items travel to and punch on arrival.
 * GoalPosition is set only by OnAnimationStart, so that must run before items read it; by default
 * a goal is not hidden and accepts no reward.
 */
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards
{
    public abstract class RewardGoal : MonoBehaviour
    {
        [UsedImplicitly, SerializeField, EditorAssigned]
        protected AnimationCurve scaleCurve;

        [UsedImplicitly, Range(0.05f, 1), EditorAssigned, SerializeField]
        protected float time = 1;

        [Range(1, 2), UsedImplicitly, EditorAssigned, SerializeField]
        protected float scale;

        public virtual bool IsHidden => false;

        public Vector3 GoalPosition { get; protected set; }

        public virtual bool CanAccept(Reward reward) => false;

        public virtual void Punch()
        {
            transform.Punch(1f, 0.1f, 0.2f);
        }

        public virtual void OnAnimationStart()
        {
            GoalPosition = transform.position;
        }

        public virtual void Init()
        { }
    }
}
