/*
 * Json.NET converter that reads a TimeSpan from either a string like "1d 2h 30m" or an integer
 * count of seconds. Writing emits nothing. Null tokens, other token types and any exception during
 * conversion all yield null instead of an error.
 */
using System;
using System.Text.RegularExpressions;
using Newtonsoft.Json;

namespace GalraLio.MyGym.DataProcessing.JSON
{
    public class StringTimeSpanConverter : JsonConverter
    {
        public bool CamelCaseText { get; set; }
        public bool AllowIntegerValues { get; set; }

        public StringTimeSpanConverter()
        {
            AllowIntegerValues = true;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
            {
                return null;
            }

            try
            {
                if (reader.TokenType == JsonToken.String)
                {
                    var value = reader.Value.ToString();
                    return GetTimeSpan(value);
                }
                if (reader.TokenType == JsonToken.Integer)
                {
                    // Json.NET reports integers as long, and Convert.ToInt32 throws for values
                    // outside the int range; the catch below turns that into null.
                    return new TimeSpan(0, 0, 0, Convert.ToInt32(reader.Value));
                }
            }
            catch (Exception)
            {
            }

            return null;
        }

        public override bool CanConvert(Type objectType)
        {
            return true;
        }

        private TimeSpan GetTimeSpan(string value)
        {
            int days = 0;
            int hours = 0;
            int minutes = 0;
            int seconds = 0;

            // Every part is optional but must appear in d, h, m, s order, with at most one space
            // between parts. For example, "1d 2h 30m" gives 1.02:30:00, "1d2h" also matches, and
            // an empty string matches with all parts zero.
            const string timeStampPattern = @"^((?<days>\d+)d)?\s?((?<hours>\d+)h)?\s?((?<minutes>\d+)m)?\s?((?<seconds>\d+)s)?$";
            var regex = new Regex(timeStampPattern);
            var match = regex.Match(value);

            if (match != null && match.Success && match.Groups.Count > 0)
            {
                var daysIndex = regex.GroupNumberFromName("days");

                // A group that took no part in the match has an empty Value, so its unit stays
                // zero.
                if (daysIndex >= 0 && daysIndex < match.Groups.Count && match.Groups[daysIndex].Value != string.Empty)
                {
                    days = Convert.ToInt32(match.Groups[daysIndex].Value);
                }

                var hoursIndex = regex.GroupNumberFromName("hours");
                if (hoursIndex >= 0 && hoursIndex < match.Groups.Count && match.Groups[hoursIndex].Value != string.Empty)
                {
                    hours = Convert.ToInt32(match.Groups[hoursIndex].Value);
                }

                var minutesIndex = regex.GroupNumberFromName("minutes");
                if (minutesIndex >= 0 && minutesIndex < match.Groups.Count && match.Groups[minutesIndex].Value != string.Empty)
                {
                    minutes = Convert.ToInt32(match.Groups[minutesIndex].Value);
                }

                var secondsIndex = regex.GroupNumberFromName("seconds");
                if (secondsIndex >= 0 && secondsIndex < match.Groups.Count && match.Groups[secondsIndex].Value != string.Empty)
                {
                    seconds = Convert.ToInt32(match.Groups[secondsIndex].Value);
                }

                return new TimeSpan(days, hours, minutes, seconds);
            }

            // A bare number fails the pattern because each part needs its unit letter, so "90"
            // lands here and gives 90 seconds. Text that is not a number throws.
            seconds = Convert.ToInt32(value);
            return TimeSpan.FromSeconds(seconds);
        }
    }
}
