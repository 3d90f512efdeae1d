// Plain stand-in for DOTween's DG.Tweening.Core.Easing.EaseManager: evaluates the standard ease curves.
using System;
using DG.Tweening;

namespace DG.Tweening.Core.Easing
{
    public static class EaseManager
    {
        private const float PiOver2 = (float)(Math.PI / 2);

        /// <summary>Eased 0..1 fraction for <paramref name="time"/> out of <paramref name="duration"/>.</summary>
        public static float Evaluate(Ease easeType, float time, float duration, float overshootOrAmplitude = 1.70158f, float period = 0f)
        {
            // Period is never read here; in DOTween it shapes the Elastic and Flash eases, which
            // this stub's Ease enum does not define, so those curves cannot be chosen.
            if (duration <= 0f) return 1f;
            float t = time / duration;
            if (t <= 0f) return 0f;
            if (t >= 1f) return 1f;
            switch (easeType)
            {
                case Ease.Linear: return t;
                case Ease.InSine: return 1f - (float)Math.Cos(t * PiOver2);
                case Ease.OutSine: return (float)Math.Sin(t * PiOver2);
                case Ease.InOutSine: return -0.5f * ((float)Math.Cos(Math.PI * t) - 1f);
                case Ease.InQuad: return t * t;
                case Ease.OutQuad: return -t * (t - 2f);
                case Ease.InOutQuad: return InOut(t, 2);
                case Ease.InCubic: return t * t * t;
                case Ease.OutCubic: return Out(t, 3);
                case Ease.InOutCubic: return InOut(t, 3);
                case Ease.InQuart: return (float)Math.Pow(t, 4);
                case Ease.OutQuart: return Out(t, 4);
                case Ease.InOutQuart: return InOut(t, 4);
                case Ease.InQuint: return (float)Math.Pow(t, 5);
                case Ease.OutQuint: return Out(t, 5);
                case Ease.InOutQuint: return InOut(t, 5);
                case Ease.InExpo: return (float)Math.Pow(2, 10 * (t - 1));
                case Ease.OutExpo: return 1f - (float)Math.Pow(2, -10 * t);
                case Ease.InOutExpo:
                    return t < 0.5f
                        ? 0.5f * (float)Math.Pow(2, 10 * (t * 2 - 1))
                        : 0.5f * (2f - (float)Math.Pow(2, -10 * (t * 2 - 1)));
                case Ease.InCirc: return -((float)Math.Sqrt(1 - t * t) - 1);
                case Ease.OutCirc: return (float)Math.Sqrt(1 - (t - 1) * (t - 1));
                case Ease.InOutCirc:
                    return t < 0.5f
                        ? -0.5f * ((float)Math.Sqrt(1 - 4 * t * t) - 1)
                        : 0.5f * ((float)Math.Sqrt(1 - (2 * t - 2) * (2 * t - 2)) + 1);
                case Ease.InBack:
                    return t * t * ((overshootOrAmplitude + 1) * t - overshootOrAmplitude);
                case Ease.OutBack:
                {
                    float u = t - 1;
                    return u * u * ((overshootOrAmplitude + 1) * u + overshootOrAmplitude) + 1;
                }
                case Ease.InOutBack:
                {
                    float s = overshootOrAmplitude * 1.525f;
                    float u = t * 2;
                    if (u < 1) return 0.5f * (u * u * ((s + 1) * u - s));
                    u -= 2;
                    return 0.5f * (u * u * ((s + 1) * u + s) + 2);
                }
                default:
                    // Unset and custom eases fall back to DOTween's default, OutQuad.
                    return -t * (t - 2f);
            }
        }

        private static float Out(float t, int power)
        {
            return 1f - (float)Math.Pow(1f - t, power);
        }

        private static float InOut(float t, int power)
        {
            return t < 0.5f
                ? 0.5f * (float)Math.Pow(t * 2, power)
                : 1f - 0.5f * (float)Math.Pow((1 - t) * 2, power);
        }
    }
}
