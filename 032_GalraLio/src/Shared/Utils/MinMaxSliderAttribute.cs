using System;

namespace Shared.Utils
{
    /// <summary>
    /// Edits a Vector2 range (x the lower end, y the upper end) with a slider between Min and Max
    /// in the Unity inspector; it changes nothing at run time.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class MinMaxSliderAttribute : Attribute
    {
        public readonly float Min;
        public readonly float Max;

        public MinMaxSliderAttribute(float min, float max)
        {
            Min = min;
            Max = max;
        }
    }
}
