/*
 * Packs a double's magnitude into an int. The digit count goes above bit 20, and up to five
 * leading digits sit in 4-bit fields, most significant first.
 */
using System;

namespace GalraLio.Utils.Math
{
    public static class DoubleExtensions
    {
        private static readonly int capacity = 5;

        public static int CodeDoubleToInt(this double value)
        {
            // The sign is dropped here, so decoding always gives a non-negative value.
            value = System.Math.Abs(value);
            if (value < 1.0)
                return 0;
            var length = (int) System.Math.Floor(System.Math.Log10(value)) + 1;
            var digits = new int[DoubleExtensions.capacity];
            for (var index = 0; index < DoubleExtensions.capacity; ++index)
            {
                var power = length - (index + 1);
                if (power < 0)
                    break;
                digits[index] = (int) (value / System.Math.Pow(10.0, power) % 10.0);
            }

            // For 1234.5, length 4 and digits 1,2,3,4,0 give 0x412340. Decoding reads 12340, then
            // scales it by 10^(4-5) to 1234.
            var result = length << 4 * DoubleExtensions.capacity;
            for (var index = 0; index < DoubleExtensions.capacity; ++index)
                result |= digits[index] << 4 * (DoubleExtensions.capacity - index - 1);
            return result;
        }

        public static double DecodeDoubleFormInt(this int value)
        {
            var result = 0;
            for (var index = 0; index < DoubleExtensions.capacity; ++index)
                result += ((value >> index * 4) & 15) * (int) System.Math.Pow(10.0, index);
            var power = value >> DoubleExtensions.capacity * 4;
            return result * System.Math.Pow(10.0, power - DoubleExtensions.capacity);
        }
    }
}
