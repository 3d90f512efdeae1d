/*
 * Shows one or more rewards as icon and amount rows, then floats the popup upward alongside a fade
 * tween and reports when done. Both single-reward Init overloads wrap their data in a one-item
 * list for the list overload. That overload fills the prefab's existing element first and clones
 * it for each extra reward. Hide runs the exit animation and calls back when the move finishes.
 * Reset returns the popup to the origin with zero alpha.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using I2.Loc;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Pooling;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Rewards {

    /// <summary>
    /// Пользовательский интерфейс сообщения о награде
    /// </summary>
    [RequireComponent(typeof(CanvasGroup))]
    public class RewardsPopUp : MonoBehaviour, IResetable {
        [SerializeField, EditorAssigned, Range(0.1f, 5)]
        protected float time = 1f;
        [SerializeField, EditorAssigned, Range(0, 0.3f)]
        protected float scaleDownTime = 0.2f;
        [SerializeField, EditorAssigned]
        protected float offset = 10;
        [SerializeField, EditorAssigned]
        protected GameObject element;

        [Header("Animation"), SerializeField, EditorAssigned]
        protected AnimationCurve moveCurve;
        [SerializeField, EditorAssigned]
        protected AnimationCurve alphaCurve;

        private readonly List<GameObject> elements = new List<GameObject>();

        public void Init(Reward reward) {
            var rewardVisualOptions = new List<RewardVisualOptions>() {
                new RewardVisualOptions {
                    Icon = reward.Icon,
                    ParticlesCount = reward.Particles,
                    AmountText = reward.Amount.ToString(),
                }
            };
            Init(rewardVisualOptions);
        }

        public void Init(Sprite icon, string text, int particles = 0) {
            var rewardVisualOptions = new List<RewardVisualOptions>() {
                new RewardVisualOptions {
                    Icon = icon,
                    ParticlesCount = particles,
                    AmountText = text
                }
            };
            Init(rewardVisualOptions);
        }

        public void Init(List<RewardVisualOptions> rewards) {
            // An empty list throws here, because the first entry is needed to fill the built-in
            // element.
            var rewardVisualOptions = rewards[0];

            AddReward(element, rewardVisualOptions);

            for (int i = 1; i < rewards.Count; i++) {
                // Copies are parented to this popup and start with whatever the original element
                // shows, so AddReward rewrites their first Image and Text children.
                AddReward(Instantiate(element, transform), rewards[i]);
            }
        }

        private GameObject AddReward(GameObject go, RewardVisualOptions visuals) {
            go.GetComponentInChildren<Image>().sprite = visuals.Icon;
            go.GetComponentInChildren<Text>().text = visuals.AmountText;

            elements.Add(go);

            return go;
        }


        public void Hide(Action onComplete) {
            // The target is the current local y plus offset; for example, y 0 with offset 10 ends
            // at 10 after time seconds. onComplete follows this move tween, not the fade.
            transform.DOLocalMoveY(GetComponent<RectTransform>().localPosition.y + offset, time).OnComplete(() => { onComplete?.Invoke(); }).SetEase(moveCurve);
            GetComponent<CanvasGroup>().FadeIn(time).SetEase(alphaCurve);
        }

        public void Reset() {
            transform.localPosition = Vector3.zero;
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
}
