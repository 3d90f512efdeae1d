/*
 * Turns granted rewards into on-screen effects: icons flying from a screen point to a matching
 * goal, a pop-up listing amounts, or a particle burst. Each effect first builds a
 * RewardVisualOptions from the reward, overlaid by the first configured RewardOptionsItem of the
 * same type. That item sets icon, particle count, material and a 0 to 1 amount. Goals are
 * collected once in Start, so goals created later are not targeted. Screen positions become local
 * points of this object's RectTransform through cam.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using GalraLio.InspectorHelpers;
using GalraLio.MyGym.Logic.Rewards;
using LanvoVel.FrameClient.StrangeIoC.scripts.strange;
using UnityEngine;
using UnityEngine.UI;
using Component = UnityEngine.Component;

namespace GalraLio.MyGym.View.Rewards
{
    public class VisualRewarder : InjectableView<IVisualRewarder>, IVisualRewarder
    {
        [UsedImplicitly, EditorAssigned, ReorderableList, SerializeField, Header("Animation")]
        protected List<RewardOptionsItem> rewards;

        [UsedImplicitly, EditorAssigned, ReorderableList, SerializeField]
        protected List<CurrencyOptionsItem> currencies;

        [UsedImplicitly, EditorAssigned, Header("Prefabs"), SerializeField]
        protected FlyingRewardItem flyingItemPrefab;

        [UsedImplicitly, EditorAssigned, SerializeField]
        protected ParticleSystem explosionPrefab;

        [UsedImplicitly, EditorAssigned, SerializeField]
        protected RewardsPopUp popUpPrefab;

        [UsedImplicitly, EditorAssigned, SerializeField]
        protected Camera cam;

        private List<RewardGoal> goals;

        protected override void Start()
        {
            base.Start();

            // Every goal in the scene is initialised, but hidden ones are left out of the list
            // used for targeting.
            var allGoals = FindObjectsOfType<RewardGoal>().ToList();
            goals = allGoals.Where(goal => !goal.IsHidden).ToList();
            foreach (var goal in allGoals)
            {
                goal.Init();
            }
        }

        public void GiveRewardWithParticles(RewardOptions options)
        {
            var reward = options.Reward;
            var visuals = PrepareVisualOptionsFor(reward);
            // When several visible goals accept the same reward, the one found first is used.
            var goal = goals.FirstOrDefault(rewardGoal => rewardGoal.CanAccept(reward));
            var point = CanvasPoint(options.Particles.Position);
            // With no matching goal or no items to spawn, the reward is granted at once without
            // animation.
            if (goal == null || visuals.ParticlesCount <= 0)
            {
                reward.Give();
                return;
            }

            // Captures the goal's current position before any item's Go reads GoalPosition.
            goal.OnAnimationStart();

            // ParticlesCount is at least one on this path, so the first item always spawns.
            for (var i = 0; i < visuals.ParticlesCount; i++)
            {
                var prefab = Instantiate(flyingItemPrefab, transform, false);
                prefab.transform.localPosition = point;
                prefab.SetSprite(visuals.Icon);
                prefab.Init(goal, i);
                // Only the first item carries the reward, so it is given once; with equal move
                // times and staggered delays, that item lands first.
                if (i == 0)
                    prefab.GiveRewardOnComplete(reward);
                prefab.Go();
            }
        }

        public void ShowRewardsPopup(Vector3 position, float scale, params Reward[] rewards)
        {
            var popup = Instantiate(popUpPrefab, transform, false);
            popup.transform.localPosition = CanvasPoint(position);
            popup.transform.localScale = Vector3.one * scale;
            // Each reward gets the same type-based visuals as the flying items, including any
            // prefix in its amount text.
            popup.Init(rewards.Select(reward => new KeyValuePair<Reward, RewardVisualOptions>(reward, PrepareVisualOptionsFor(reward))).ToList());
            // The pop-up is destroyed once its upward move ends.
            popup.Hide(() => { Destroy(popup.gameObject); });
        }

        public void ShowParticlesExplosion(Reward reward, Vector3 position)
        {
            var visuals = PrepareVisualOptionsFor(reward);
            var expl = Instantiate(explosionPrefab, position, Quaternion.identity);
            var emission = expl.emission;
            // Replaces the emission curve with the constant value it has at NormalizedAmount, so
            // the rate follows the curve's value for this reward's size.
            emission.rateOverTime = emission.rateOverTime.Evaluate(visuals.NormalizedAmount);
            var renderer = expl.GetComponent<Renderer>();
            renderer.material = visuals.ParticlesMaterial;
        }

        private Vector2 CanvasPoint(Vector3 screenPoint)
        {
            RectTransformUtility.ScreenPointToLocalPointInRectangle(GetComponent<RectTransform>(), screenPoint, cam, out var point);
            return point;
        }

        public RewardVisualOptions PrepareVisualOptionsFor(Reward reward)
        {
            var visual = new RewardVisualOptions
            {
                AmountText = $"{reward.RewardPrefix}{reward.Amount}"
            };
            // Defaults come from the reward; a matching options item then overrides icon, particle
            // count, material and normalised amount.
            var item = rewards.FirstOrDefault(rewardOptionsItem => rewardOptionsItem.Type == reward.Type);
            visual.Icon = reward.Icon;
            visual.ParticlesCount = reward.Particles;
            item?.Apply(visual, reward);
            return visual;
        }
    }

    /// <summary>
    /// Plain holder for the values PrepareVisualOptionsFor computes; NormalizedAmount and
    /// ParticlesMaterial keep their defaults unless an options item applies.
    /// </summary>
    public class RewardVisualOptions
    {
        public float NormalizedAmount { get; set; }
        public int ParticlesCount { get; set; }
        public string AmountText { get; set; }
        public Sprite Icon { get; set; }
        public Material ParticlesMaterial { get; set; }
    }

    [System.Serializable]
    public class OptionsItem
    {
        public int MaxExplosionWhen;
        public ParticlesCountType ParticlesCountType;
        public Material Particles;

        public virtual void Apply(RewardVisualOptions options, Reward reward)
        {
            // Amount over MaxExplosionWhen, clamped to 0..1: amount 50 with MaxExplosionWhen 200
            // gives 0.25, and 400 gives 1.
            options.NormalizedAmount = Mathf.Clamp01((float) reward.Amount / MaxExplosionWhen);
            options.ParticlesMaterial = Particles;
            // A type not listed below leaves the count taken from the reward.
            switch (ParticlesCountType)
            {
                case ParticlesCountType.OneToOne:
                    options.ParticlesCount = (int) reward.Amount;
                    break;
                case ParticlesCountType.Logarithmic:
                    // Log base 1.3, truncated, at least 1: amount 100 gives 17, and amount 1 gives
                    // 1.
                    options.ParticlesCount = Mathf.Max(1, (int) Mathf.Log((float) reward.Amount, 1.3f));
                    break;
                case ParticlesCountType.Pow:
                    // Amount 100 gives 1.7 times 3.98, truncated to 6; amount 0 gives 0, which
                    // makes GiveRewardWithParticles grant the reward without animation.
                    options.ParticlesCount = (int) (1.7f * Mathf.Pow((float) reward.Amount, 0.3f));
                    break;
                case ParticlesCountType.DivideByTwo:
                    // The amount is truncated before integer division: 7 gives 3, and 0 or 1 give
                    // 1.
                    options.ParticlesCount = Mathf.Max(1, (int)reward.Amount / 2);
                    break;
                case ParticlesCountType.ConstantTen:
                    options.ParticlesCount = 10;
                    break;
            }
        }
    }

    [System.Serializable]
    public class RewardOptionsItem : OptionsItem
    {
        public RewardType Type;
        public Sprite Icon;

        public override void Apply(RewardVisualOptions options, Reward reward)
        {
            base.Apply(options, reward);
            // Replaces the reward's own icon with the one configured for this type.
            options.Icon = Icon;
        }
    }

    [System.Serializable]
    public class CurrencyOptionsItem : OptionsItem
    {
        public override void Apply(RewardVisualOptions options, Reward reward)
        {
            base.Apply(options, reward);
        }
    }
}
