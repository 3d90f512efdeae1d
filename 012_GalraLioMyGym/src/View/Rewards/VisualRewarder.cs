/*
 * Plays the on-screen side of giving rewards: icons flying to a goal, reward popups and particle
 * bursts. Start collects every RewardGoal in the scene once, splits them into visible and hidden
 * lists and initializes each, so the other methods need Start to have run. GiveRewardWithParticles
 * picks a goal and spawns FlyingRewardItems. It passes the options back through onCompleted when
 * the goal reports completion, which is where Rewarder gives the reward. Appearance comes from
 * PrepareVisualOptionsFor, which starts from the reward's own icon and particle count and lets the
 * first matching entry in rewards override them.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using I2.Loc;
using GalraLio.InspectorHelpers;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Utils.Amounts;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;

namespace GalraLio.MyGym.View.Rewards {

    /// <summary>
    /// Сервис отображения визуальной награды
    /// </summary>
    public class VisualRewarder : InjectableView<VisualRewarder>, IVisualRewarder {
        [Header("Prefabs"), SerializeField, EditorAssigned]
        protected FlyingRewardItem flyingItemPrefab;
        [SerializeField, EditorAssigned]
        protected ParticleSystem explosionPrefab;
        [SerializeField, EditorAssigned]
        protected RewardsPopUp popUpPrefab;
        [SerializeField, EditorAssigned]
        protected Camera cam;

        [Header("Animation"), ReorderableList, SerializeField, EditorAssigned]
        protected List<RewardOptionsItem> rewards;
        [ReorderableList, SerializeField, EditorAssigned]
        protected List<CurrencyOptionsItem> currencies;

        private List<RewardGoal> goals;
        private List<RewardGoal> hiddenGoals;

        protected override void Start() {
            base.Start();
            // FindObjectsOfType returns only active objects, so a goal disabled at this point is
            // never used.
            var allGoals = FindObjectsOfType<RewardGoal>().ToList();
            goals = allGoals.Where(goal => !goal.IsHidden).ToList();
            hiddenGoals = allGoals.Where(goal => goal.IsHidden).ToList();
            foreach (var goal in allGoals) {
                goal.Init();
            }
        }

        public void GiveRewardWithParticles(RewardOptions options, Action<RewardOptions> onCompleted) {
            var reward = options.Reward;
            var visualOptions = PrepareVisualOptionsFor(reward);
            var currentGoal = goals.FirstOrDefault(rewardGoal => rewardGoal.CanAccept(reward));
            var startPosition = CanvasPoint(options.Particles.Position);

            // A visible goal is preferred; a hidden goal is used when none accepts the reward or
            // the found one is inactive in the hierarchy.
            if (currentGoal == null || !currentGoal.gameObject.activeInHierarchy) {
                currentGoal = hiddenGoals.FirstOrDefault(rewardGoal => rewardGoal.CanAccept(reward));
            }
            // With no goal or no particles, completion is reported right away so the reward is still given.
            if (currentGoal == null || visualOptions.ParticlesCount <= 0) {
                onCompleted?.Invoke(options);
                return;
            }
            currentGoal.OnAnimationStart();
            // Subscribed after OnAnimationStart, because that call clears earlier handlers.
            currentGoal.OnAnimationCompleted += t => { onCompleted?.Invoke(t); };

            // ParticlesCount is at least 1 here, so at least one item spawns and onCompleted
            // fires when the goal completes.
            for (int i = 0; i < visualOptions.ParticlesCount; i++) {
                var rewardGo = Instantiate(flyingItemPrefab, transform, false);
                // All items start at the same canvas point; they differ only by launch delay and
                // random midpoint.
                rewardGo.transform.localPosition = startPosition;
                rewardGo.SetSprite(visualOptions.Icon);
                rewardGo.Init(currentGoal, i, options);
                rewardGo.Go();
            }
        }

        public void ShowRewardsPopup(Vector3 position, float scale, params Reward[] rewards) {
            var popup = Instantiate(popUpPrefab, transform, false);
            // The position arrives in screen coordinates and is converted to this canvas's local
            // space.
            popup.transform.localPosition = CanvasPoint(position);
            popup.transform.localScale = Vector3.one * scale;
            popup.Init(rewards.Select(PrepareVisualOptionsFor).ToList());
            popup.Hide(
                () => {
                    Destroy(popup.gameObject);
                });
        }

        public void ShowParticlesExplosion(Reward reward, Vector3 position) {
            var visualOptions = PrepareVisualOptionsFor(reward);
            var explosion = Instantiate(explosionPrefab, position, Quaternion.identity);
            var emission = explosion.emission;
            // The emission curve is sampled at the normalized amount and replaced by that single
            // rate; for example, it is sampled at 0.5 for an amount of 50 with MaxExplosionWhen
            // 100.
            emission.rateOverTime =
                emission.rateOverTime.Evaluate(visualOptions.NormalizedAmount);
            explosion.GetComponent<Renderer>().material = visualOptions.ParticlesMaterial;
        }

        private Vector2 CanvasPoint(Vector3 screenPoint) {
            Vector2 point;
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), screenPoint, this.cam,
                out point);
            return point;
        }

        public RewardVisualOptions PrepareVisualOptionsFor(Reward reward) {
            var rewardVisualOptions = new RewardVisualOptions {
                AmountText = $"{reward.RewardPrefix}{reward.Amount}",
            };

            // Only the first entry whose Type matches is applied. With none, the reward's own icon
            // and particle count stay and NormalizedAmount remains 0.
            var optionsItem = rewards.FirstOrDefault(item => item.Type == reward.Type);

            rewardVisualOptions.Icon = reward.Icon;
            rewardVisualOptions.ParticlesCount = reward.Particles;

            optionsItem?.Apply(rewardVisualOptions, reward);

            return rewardVisualOptions;
        }


    }

    public class RewardVisualOptions {
        public float NormalizedAmount { get; set; } = 0;
        public int ParticlesCount { get; set; }
        public string AmountText { get; set; }
        public Sprite Icon { get; set; }
        public Material ParticlesMaterial { get; set; }
    }

    [Serializable]
    public class OptionsItem {
        public int MaxExplosionWhen;
        public ParticlesCountType ParticlesCountType;
        public Material Particles;

        public virtual void Apply(RewardVisualOptions options, Reward reward) {
            // For a positive MaxExplosionWhen, the amount is divided by it and clamped to 0..1, so
            // amounts at or above it give 1.
            options.NormalizedAmount = Mathf.Clamp01((float) reward.Amount / MaxExplosionWhen);
            options.ParticlesMaterial = Particles;

            // Any type not listed here keeps the particle count already taken from the reward.
            switch (ParticlesCountType) {
                case ParticlesCountType.Logarithmic:
                    // Uses a base-1.3 logarithm with a floor of 1. For example, amount 100 gives
                    // 17.5, so 17 particles; amount 1 gives 0, which is raised to 1.
                    options.ParticlesCount = Mathf.Max(1, (int) Mathf.Log((float) reward.Amount, 1.3f));
                    break;
                case ParticlesCountType.Pow:
                    // There is no floor here. For example, amount 100 gives 1.7 × 3.98 = 6.77, so
                    // 6 particles, and amount 0 gives none.
                    options.ParticlesCount = (int) (1.7f * Mathf.Pow((float) reward.Amount, 0.3f));
                    break;
                case ParticlesCountType.DivideByTwo:
                    // The cast applies to Amount before the integer division, so 7 gives 3, and 1
                    // gives 0, which is raised to 1.
                    options.ParticlesCount = Mathf.Max(1, (int) reward.Amount / 2);
                    break;
                case ParticlesCountType.OneToOne:
                    options.ParticlesCount = (int) reward.Amount;
                    break;
                case ParticlesCountType.ConstantTen:
                    options.ParticlesCount = 10;
                    break;
            }

        }
    }

    [Serializable]
    public class RewardOptionsItem : OptionsItem {
        public RewardType Type;
        public Sprite Icon;

        public override void Apply(RewardVisualOptions options, Reward reward) {
            base.Apply(options, reward);

            // Replaces the icon with the one configured for this reward type, after the shared
            // settings are applied.
            options.Icon = Icon;
        }
    }

    [Serializable]
    public class CurrencyOptionsItem : OptionsItem {
        public override void Apply(RewardVisualOptions options, Reward reward) {
            base.Apply(options, reward);
        }
    }
}
