/*
 * Animates one reward icon from its spawn point to a reward goal, then notifies the goal and
 * removes itself. Init must run before Go, because Go reads the goal's GoalPosition.
 * GiveRewardOnComplete is optional and makes this item grant the reward when it lands. Go tweens
 * the transform along a curved three-point path, delayed by delay times the item's index, so a
 * batch of items leaves one after another. Alongside the move, Go fades the CanvasGroup in from
 * zero.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Shared.Utils;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Audio;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Rewards
{
    [RequireComponent(typeof(CanvasGroup))]
    public class FlyingRewardItem : MonoBehaviour
    {
        [UsedImplicitly, EditorAssigned, SerializeField]
        protected Image icon;

        [UsedImplicitly, EditorAssigned, Header("General"), SerializeField, Range(0.1f, 2), Tooltip("Total move time")]
        protected float time = 0.3f;

        [UsedImplicitly, Header("Curves"), SerializeField, EditorAssigned]
        protected AnimationCurve moveCurve;

        [UsedImplicitly, SerializeField, EditorAssigned]
        protected AnimationCurve alphaCurve;

        [UsedImplicitly, EditorAssigned, SerializeField, Range(0.005f, 0.2f), Tooltip("Time between starts of single fx elements")]
        protected float delay;

        [UsedImplicitly, EditorAssigned, SerializeField, Range(0.1f, 1.3f), Tooltip("Scale coefficient for each fx element")]
        protected float scale = 1f;

        [UsedImplicitly, SerializeField, EditorAssigned, MinMaxSlider(0, 2)]
        protected Vector2 deviationRange;

        private RewardGoal goal;
        private Reward reward;
        /// <summary>
        /// Index within the batch; with delay 0.05, item 3 starts 0.15 seconds after item 0.
        /// </summary>
        private int n;

        public void SetSprite(Sprite sprite)
        {
            icon.sprite = sprite;
        }

        public void GiveRewardOnComplete(Reward reward)
        {
            this.reward = reward;
        }

        public void Init(RewardGoal goal, int n)
        {
            this.goal = goal;
            this.n = n;
        }

        public void Go()
        {
            var start = transform.position;
            var middle = goal.GoalPosition;
            // The goal point takes the start's z, so the path runs in the item's own plane.
            middle.z = start.z;
            // Random offset inside a circle, scaled by a value taken from deviationRange, so the
            // items of one batch bend apart before converging on the goal.
            var outOfWay = Random.insideUnitCircle * deviationRange.FromRange();
            transform.localScale = new Vector3(scale, scale, scale);
            var localNewPosition = start + new Vector3(outOfWay.x, outOfWay.y);
            transform.DOPath(new [] { start, localNewPosition, middle }, time, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetDelay(delay * n)
                .SetEase(moveCurve)
                .OnComplete(() =>
                {
                    goal.Punch();
                    // Unity defers Destroy to the end of the frame, so the reward call below still
                    // runs.
                    Destroy(gameObject);
                    reward?.Give();
                });

            var cg = GetComponent<CanvasGroup>();
            cg.alpha = 0;
            cg.FadeIn(1f).SetEase(alphaCurve);
        }
    }
}
