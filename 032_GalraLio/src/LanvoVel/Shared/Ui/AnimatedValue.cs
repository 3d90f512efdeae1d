/*
 * Counts a Text label's number towards a target using a DOTween tween keyed by this game object.
 * Value and Add both move the target, finishing any running tween first so the next one starts
 * from the last shown number.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

namespace LanvoVel.Shared.Ui
{
    public class AnimatedValue : MonoBehaviour
    {
        /// <summary>
        /// Used as the tween duration in seconds, so higher values animate more slowly.
        /// </summary>
        [SerializeField, Range(0.1f, 5f)] private float speed = 1;
        public event Action AnimationComplete = () => { };

        public float TimeToAnimate => speed;


        private int amount;
        private int curValue;

        private Text text;

        public int Value
        {
            get => amount;
            // Turns an absolute target into a delta: setting 25 while the target is 10 calls
            // Add(15).
            set => Add(value - amount);
        }


        private void Awake()
        {
            text = gameObject.GetComponent<Text>();
        }


        public void Add(int value)
        {
            // Unity's overloaded equality reports a destroyed component as null, so calls after
            // destruction do nothing.
            if (this == null)
                return;
            
            amount += value;

            // Completing jumps the old tween to its end, which leaves curValue at the old target
            // as the new tween's start.
            if (DOTween.IsTweening(gameObject))
                DOTween.Complete(gameObject);

            DOTween.To(OnUpdate, curValue, amount, speed).SetEase(Ease.OutCubic).SetId(gameObject)
                .OnComplete(() =>
                {
                    text.text = amount.ToString();
                    AnimationComplete();
                });
        }


        private void OnUpdate(float val)
        {
            // The cast truncates, so 7.9 shows as 7; the final exact value is written in
            // OnComplete.
            curValue = (int) val;
            text.text = curValue.ToString();
        }
    }
}
