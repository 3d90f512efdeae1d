// Plain stand-in for Unity IAP (UnityEngine.Purchasing): MiniJson, done with Newtonsoft.Json. Objects decode
// to Dictionary<string, object>, arrays to List<object>, integers to long, other numbers to double.
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace UnityEngine.Purchasing
{
    public static class MiniJson
    {
        public static object JsonDecode(string json)
        {
            if (json == null)
            {
                return null;
            }
            try
            {
                return Convert(JToken.Parse(json));
            }
            catch (JsonReaderException)
            {
                return null;
            }
        }

        public static string JsonEncode(object json)
        {
            return JsonConvert.SerializeObject(json);
        }

        private static object Convert(JToken token)
        {
            switch (token.Type)
            {
                case JTokenType.Object:
                    return ((JObject) token).Properties().ToDictionary(p => p.Name, p => Convert(p.Value));
                case JTokenType.Array:
                    return token.Select(Convert).ToList();
                case JTokenType.Integer:
                    return token.Value<long>();
                case JTokenType.Float:
                    return token.Value<double>();
                case JTokenType.Boolean:
                    return token.Value<bool>();
                case JTokenType.Null:
                case JTokenType.Undefined:
                    return null;
                default:
                    // Newtonsoft parses ISO-date strings as dates, so here they come back
                    // reformatted, unlike Unity IAP's MiniJson, which keeps the text.
                    return token.Value<string>();
            }
        }
    }
}
