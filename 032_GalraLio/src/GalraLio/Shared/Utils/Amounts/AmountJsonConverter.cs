using System;
using System.Globalization;
using Newtonsoft.Json;

namespace GalraLio.Shared.Utils.Amounts
{
    /// <summary>
    /// Writes an Amount as a JSON number and reads it back from a number or a numeric string.
    /// </summary>
    public class AmountJsonConverter : JsonConverter<Amount>
    {
        public override void WriteJson(JsonWriter writer, Amount value, JsonSerializer serializer)
        {
            writer.WriteValue((double) value);
        }

        public override Amount ReadJson(JsonReader reader, Type objectType, Amount existingValue, bool hasExistingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return existingValue;
            return Convert.ToDouble(reader.Value, CultureInfo.InvariantCulture);
        }
    }
}
