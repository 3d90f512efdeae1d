/*
 * Turns configuration text into objects. ParseJson deserializes with Json.NET:
 * TypeNameHandling.Auto honours type names in the text, enums may be written as names, and null
 * values leave members untouched. Type names are resolved first through
 * SaveGameSerializationBinder using the save-game mapping table. ParseFromString returns its input
 * as is. The private helpers fill a new object from one row of cells by reflection, converting
 * each cell to the target member's type through ParseValue, and strip backslash escapes.
 */
using System;
using System.Globalization;
using System.Reflection;
using System.Runtime.Serialization.Formatters;
using System.Text.RegularExpressions;
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using GalraLio.Data.RemoteConfiguration;
using GalraLio.MyGym.Logic.Serialization;
using GalraLio.Shared.Data.Serialization;

namespace GalraLio.MyGym.DataProcessing
{
    public class ParseException : Exception
    {
        public ParseException(string message) : base(message)
        {
        }
    }

    public class Parser : IConfigParser
    {
        public T ParseJson<T>(string text)
        {
            // The binder indexes these mappings once per parse, in its constructor.
            var typeMapping = SerializationMappings.saveGameTypeMapping.ToArray();
                var jsonSettings = new JsonSerializerSettings
                {
                
                TypeNameHandling = TypeNameHandling.Auto,
                TypeNameAssemblyFormat = FormatterAssemblyStyle.Simple,
                NullValueHandling = NullValueHandling.Ignore,
                Binder = new SaveGameSerializationBinder(new Newtonsoft.Json.Serialization.DefaultSerializationBinder(), typeMapping)
            };
                jsonSettings.Converters.Add(new StringEnumConverter());
           

                return JsonConvert.DeserializeObject<T>(text, jsonSettings);
        }

        public string ParseFromString(string input)
        {
            return input;
        }

        private T ParseLineToObject<T>(string[] lineEntries, FieldInfo[] fieldsInfo, int[] fieldsMapping, MethodInfo[] methodsInfo, int[] methodsMapping)
            where T : new()
        {
            // Held as object so that, for a struct T, every SetValue and Invoke acts on the same
            // boxed copy; assigning into an unboxed struct through reflection would change a
            // temporary instead.
            object newInstance = new T();

            // fieldsMapping[i] gives the cell index for fieldsInfo[i]. A negative or out-of-range
            // index skips that field, and an empty cell parses to null and leaves the field at its
            // default. For cells ["Bob", ""] and mapping [0, 1], the first field becomes "Bob" and
            // the second keeps its default.
            if (fieldsMapping != null)
            {
                for (var i = 0; i < fieldsMapping.Length; i++)
                {
                    var columnIndex = fieldsMapping[i];
                    if (columnIndex >=0 && columnIndex < lineEntries.Length)
                    {
                        var info = fieldsInfo[i];

                        var value = lineEntries[columnIndex];
                        var parsedValue = ParseValue(value, info.FieldType);
                        if (parsedValue != null)
                        {
                            info.SetValue(newInstance, parsedValue);
                        }
                    }
                }
            }

            if (methodsMapping != null)
            {
                for (var i = 0; i < methodsMapping.Length; i++)
                {
                    var columnIndex = methodsMapping[i];
                    if (columnIndex >= 0 && columnIndex < lineEntries.Length)
                    {
                        var method = methodsInfo[i];
                        var value = lineEntries[columnIndex];
                        var parameters = method.GetParameters();
                        // Only methods taking exactly one parameter are called, with the cell
                        // converted to that parameter's type.
                        if (parameters.Length == 1)
                        {
                            var parameter = parameters[0];
                            var parsedValue = ParseValue(value, parameter.ParameterType);
                            if (parsedValue != null)
                            {
                                method.Invoke(newInstance, new object[] { parsedValue });
                            }
                        }
                    }
                }
            }

            return (T) newInstance;
        }

        private object ParseValue(string value, Type t)
        {
            if (string.IsNullOrEmpty(value))
            {
                return null;
            }

            if (t.IsEnum)
            {
                // Enum names match without regard to case, and an unknown name throws.
                return Enum.Parse(t, value, true);
            }

            if (t == typeof(string))
            {
                return value;
            }

            if (t == typeof(bool))
            {
                bool parsedBool;
                if (!bool.TryParse(value, out parsedBool))
                {
                    // Fallback for numeric flags: "1" gives true and "0" gives false, while text
                    // that is neither a bool nor an integer throws.
                    parsedBool = Convert.ToInt32(value) > 0;
                }
                return parsedBool;
            }

            if (t == typeof(TimeSpan))
            {
                // Same rules as StringTimeSpanConverter: "2h 15m" gives 02:15:00, while a bare
                // "45" fails the pattern and becomes 45 seconds.
                const string timeStampPattern = @"^((?<days>\d+)d)?\s?((?<hours>\d+)h)?\s?((?<minutes>\d+)m)?\s?((?<seconds>\d+)s)?$";
                int days = 0;
                int hours = 0;
                int minutes = 0;
                int seconds = 0;
                var regex = new Regex(timeStampPattern);
                var match = regex.Match(value);

                if (match.Success && match.Groups.Count > 0)
                {
                    var daysIndex = regex.GroupNumberFromName("days");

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
                seconds = Convert.ToInt32(value);

                return TimeSpan.FromSeconds(seconds);
            }
            // The invariant number format keeps decimals independent of device culture, so "1.5"
            // parses as one and a half everywhere.
            return Convert.ChangeType(value, t, CultureInfo.InvariantCulture.NumberFormat);
        }

        private string Unescape(string text)
        {
            // Skips the regex call when no backslash is present; otherwise escapes such as \n and
            // \t become their characters.
            if (text.IndexOf('\\') < 0)
            {
                return text;
            }
            return Regex.Unescape(text);
        }
    }
}
