using System;
using System.Collections.Generic;
using GalraLio.Shared.Localization;

namespace Fenradex.Localization
{
    public static class TimeSpanExtensions
    {
        /// <summary>
        /// A span as its units, largest first, in the current language: "2d 3h", "5m 20s".
        /// With showDays off, whole days count as hours ("51h 3m 10s"); the short form keeps only
        /// the two largest units. Zero units inside are left out, and a span under a second (or a
        /// negative one) reads as "0s".
        /// </summary>
        public static string ToReadableFormat(this TimeSpan span, bool showDays = true, bool shortForm = true)
        {
            if (span < TimeSpan.Zero)
                span = TimeSpan.Zero;

            long days = showDays ? span.Days : 0;
            long hours = showDays ? span.Hours : (long) span.TotalHours;

            var units = new List<string>();
            AddUnit(units, days, "timeUnitDays", "d");
            AddUnit(units, hours, "timeUnitHours", "h");
            AddUnit(units, span.Minutes, "timeUnitMinutes", "m");
            AddUnit(units, span.Seconds, "timeUnitSeconds", "s");

            if (units.Count == 0)
                return Format(0, "timeUnitSeconds", "s");

            if (shortForm && units.Count > 2)
                units.RemoveRange(2, units.Count - 2);

            return string.Join(" ", units);
        }

        private static void AddUnit(List<string> units, long value, string key, string fallback)
        {
            if (value > 0)
                units.Add(Format(value, key, fallback));
        }

        // The unit's text holds {0} for the number; without a text the Latin letter is used.
        private static string Format(long value, string key, string fallback)
        {
            string text = L10n.Localize(key, value);
            return text == key ? value + fallback : text;
        }
    }
}
