using System;
using System.Globalization;
using Newtonsoft.Json;

namespace GalraLio.Shared.Utils.Amounts
{
    /// <summary>
    /// An amount of currency or production, which in an idle game grows past any integer type.
    /// It converts to and from double implicitly and is written in short form: whole numbers as
    /// they are below a thousand, otherwise three significant digits (cut, not rounded) with K,
    /// M, B, T, then aa, ab and so on, as in "950", "2.5", "1.25K", "12.5M", "340aa". It is
    /// stored as a plain JSON number.
    /// </summary>
    [JsonConverter(typeof(AmountJsonConverter))]
    public struct Amount : IEquatable<Amount>, IComparable<Amount>, IComparable
    {
        private static readonly string[] Suffixes = { "", "K", "M", "B", "T" };

        private readonly double value;

        public Amount(double value)
        {
            this.value = value;
        }

        public static implicit operator Amount(double value) => new Amount(value);

        public static implicit operator double(Amount amount) => amount.value;

        public static Amount operator +(Amount left, Amount right) => new Amount(left.value + right.value);
        public static Amount operator -(Amount left, Amount right) => new Amount(left.value - right.value);
        public static Amount operator -(Amount amount) => new Amount(-amount.value);
        public static Amount operator *(Amount left, Amount right) => new Amount(left.value * right.value);
        public static Amount operator /(Amount left, Amount right) => new Amount(left.value / right.value);

        public static bool operator ==(Amount left, Amount right) => left.value == right.value;
        public static bool operator !=(Amount left, Amount right) => left.value != right.value;
        public static bool operator <(Amount left, Amount right) => left.value < right.value;
        public static bool operator >(Amount left, Amount right) => left.value > right.value;
        public static bool operator <=(Amount left, Amount right) => left.value <= right.value;
        public static bool operator >=(Amount left, Amount right) => left.value >= right.value;

        /// <summary>
        /// The whole part, held to the int range.
        /// </summary>
        public int ToInt()
        {
            if (double.IsNaN(value))
                return 0;
            return (int) Math.Max(int.MinValue, Math.Min(int.MaxValue, Math.Truncate(value)));
        }

        public override string ToString()
        {
            if (double.IsNaN(value) || double.IsInfinity(value))
                return value.ToString(CultureInfo.InvariantCulture);

            var magnitude = Math.Abs(value);
            if (magnitude == Math.Floor(magnitude) && magnitude < 1000)
                return value.ToString(CultureInfo.InvariantCulture);

            var tier = magnitude < 1000 ? 0 : (int) Math.Floor(Math.Log10(magnitude) / 3);
            var scaled = magnitude / Math.Pow(1000, tier);
            if (scaled >= 1000)
            {
                tier++;
                scaled /= 1000;
            }

            var decimals = scaled >= 100 ? 0 : scaled >= 10 ? 1 : 2;
            var factor = Math.Pow(10, decimals);
            scaled = Math.Truncate(scaled * factor + 1e-9) / factor;

            var text = scaled.ToString(decimals == 0 ? "0" : "0." + new string('#', decimals), CultureInfo.InvariantCulture);
            return (value < 0 ? "-" : "") + text + Suffix(tier);
        }

        private static string Suffix(int tier)
        {
            if (tier < Suffixes.Length)
                return Suffixes[tier];

            var index = tier - Suffixes.Length;
            return new string(new[] { (char) ('a' + index / 26 % 26), (char) ('a' + index % 26) });
        }

        public bool Equals(Amount other) => value.Equals(other.value);

        public override bool Equals(object obj) => obj is Amount other && Equals(other);

        public override int GetHashCode() => value.GetHashCode();

        public int CompareTo(Amount other) => value.CompareTo(other.value);

        public int CompareTo(object obj) => obj is Amount other ? CompareTo(other) : 1;
    }
}
