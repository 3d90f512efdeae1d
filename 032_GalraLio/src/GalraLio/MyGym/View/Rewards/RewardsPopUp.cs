/*
 * Pop-up that lists one or more rewards as icon-and-amount rows, then drifts upward and reports
 * completion through a callback. Init fills the rows, Hide runs the animation, and Reset returns
 * the pop-up to the local origin with zero alpha.
 */
using System.Collections.Generic;
using DG.Tweening;
using JetBrains.Annotations;
using GalraLio.MyGym.Logic.Rewards;
using GalraLio.Shared.Pooling;
using LanvoVel.Shared.Utils;
using UnityEngine;
using UnityEngine.UI;

namespace GalraLio.MyGym.View.Rewards
{
    [RequireComponent(typeof(CanvasGroup))]
    public class RewardsPopUp : MonoBehaviour, IResetable
    {
        [UsedImplicitly, Range(0.1f, 5), EditorAssigned, SerializeField]
        protected float time = 1f;

        [UsedImplicitly, Range(0f, 0.3f), EditorAssigned, SerializeField]
        protected float scaleDownTime = 0.2f;

        [UsedImplicitly, SerializeField, EditorAssigned]
        protected float offset = 10f;

        [UsedImplicitly, SerializeField, EditorAssigned]
        protected GameObject element;

        [UsedImplicitly, Header("Animation"), SerializeField, EditorAssigned]
        protected AnimationCurve moveCurve;

        [UsedImplicitly, SerializeField, EditorAssigned]
        protected AnimationCurve alphaCurve;

        private readonly List<GameObject> elements = new List<GameObject>();

        public void Init(Reward reward)
        {
            // Single-reward form: icon, particle count and plain amount text come straight from
            // the reward, with no per-type options or prefix.
            Init(new List<KeyValuePair<Reward, RewardVisualOptions>>
            {
                new KeyValuePair<Reward, RewardVisualOptions>(reward, new RewardVisualOptions
                {
                    Icon = reward.Icon,
                    ParticlesCount = reward.Particles,
                    AmountText = reward.Amount.ToString()
                })
            });
        }

        /// <summary>
        /// The list must hold at least one entry; the first reuses the existing element row and
        /// each further entry clones it under this transform, so three rewards give three rows.
        /// </summary>
        public void Init(List<KeyValuePair<Reward, RewardVisualOptions>> rewards)
        {
            var pos = transform.position;
            var first = rewards[0];
            AddReward(element, first.Key, first.Value);
            for (var i = 1; i < rewards.Count; i++)
            {
                AddReward(Instantiate(element, transform), rewards[i].Key, rewards[i].Value);
            }
        }

        private GameObject AddReward(GameObject go, Reward reward, RewardVisualOptions visuals)
        {
            // Fills the first Image and the first Text found under the row.
            go.GetComponentInChildren<Image>().sprite = visuals.Icon;
            go.GetComponentInChildren<Text>().text = visuals.AmountText;
            elements.Add(go);
            return go;
        }

        public void Hide(System.Action onComplete)
        {
            // Moves up by offset from the current local y over time; onComplete fires when the
            // move ends.
            transform.DOLocalMoveY(GetComponent<RectTransform>().localPosition.y + offset, time).OnComplete(() => { onComplete?.Invoke(); }).SetEase(moveCurve);
            GetComponent<CanvasGroup>().FadeIn(time).SetEase(alphaCurve);
        }

        public void Reset()
        {
            transform.localPosition = Vector3.zero;
            GetComponent<CanvasGroup>().alpha = 0f;
        }
    }
}
