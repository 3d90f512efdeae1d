/*
 * Animates one reward icon from its spawn point along a curved path to a RewardGoal, fading it in
 * on the way. VisualRewarder calls SetSprite and Init, then Go. Init supplies the goal, the item's
 * index n and the options. On arrival the item punches the goal and destroys itself. It gives a
 * reward only if GiveRewardOnComplete set one, and only index 0 reports completion to the goal.
 */
using DG.Tweening;
using JetBrains.Annotations;
using Shared.Utils;
using GalraLio.MyGym.Logic.Rewards;
using LanvoVel.Shared.Utils;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards {
    /// <summary>
    /// Вью, который создаётся как партикл при срабатывении награды
    /// Летит к цели и уничтожается
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class FlyingRewardItem : MonoBehaviour {
        [Header("General"), SerializeField, EditorAssigned, Range(0.1f, 2f), Tooltip("Total move time")]
        protected float time = 0.3f;
        [SerializeField, EditorAssigned, Range(0.1f, 1.3f), Tooltip("Scale coefficient for each fx element")]
        protected float scale = 1f;
        [SerializeField, EditorAssigned, Range(0.005f, 0.2f), Tooltip("Time between starts of single fx elements")]
        protected float delay;
        [SerializeField, EditorAssigned]
        protected UnityEngine.UI.Image icon;
        [Header("Curves"), SerializeField, EditorAssigned]
        protected AnimationCurve moveCurve;
        [SerializeField, EditorAssigned]
        protected AnimationCurve alphaCurve;

        [SerializeField, EditorAssigned, MinMaxSlider(0, 2)]
        protected Vector2 deviationRange;

        private RewardGoal goal;
        private Reward reward;
        private int n;
        private RewardOptions rewardOptions;

        public void SetSprite(Sprite sprite) {
            this.icon.sprite = sprite;
        }

        public void GiveRewardOnComplete(Reward reward) {
            this.reward = reward;
        }

        public void Init(RewardGoal goal, int n, RewardOptions rewardOptions) {
            this.goal = goal;
            this.n = n;
            this.rewardOptions = rewardOptions;
        }

        public void Go() {
            var start = transform.position;
            // The end point keeps the item's own z, so only x and y move toward the goal.
            var end = new Vector3(goal.GoalPosition.x, goal.GoalPosition.y, start.z);

            var deviation = Random.insideUnitCircle * deviationRange.FromRange();

            transform.localScale = new Vector3(scale, scale, scale);

            // The middle waypoint is offset in a random direction scaled by a value from
            // deviationRange, which bends the Catmull-Rom path differently for each item.
            var mid = start + new Vector3(deviation.x, deviation.y);

            // Launches are staggered by delay * n; for example, with delay 0.05, item n = 3 starts
            // 0.15 s later.
            transform.DOPath(new[] { start, mid, end }, time, PathType.CatmullRom, PathMode.Full3D, 10)
                .SetDelay(delay * n)
                .SetEase(moveCurve)
                .OnComplete(() => {
                    goal.Punch();
                    // Destroy takes effect at the end of the frame, so the lines below still run.
                    Destroy(gameObject);

                    this.reward?.Give();

                    // Only the first-launched item reports completion, and clearing rewardOptions
                    // keeps it from reporting twice.
                    if (n == 0) {
                        if (rewardOptions == null) {
                            return;
                        }
                        goal.FinishAnimation(rewardOptions);

                        rewardOptions = null;
                    }
                });
            var canvasGroup = GetComponent<CanvasGroup>();
            canvasGroup.alpha = 0;

            canvasGroup.FadeIn(1f).SetEase(alphaCurve);
        }

    }
}
