/*
 * Builds, for one attributed property, a delegate that later reads config text from ConfigApplier
 * and sets the parsed value on a target. Single properties go through Read and Parse. Multi
 * configs gather the key and its numbered variants in ReadMulti and flatten them into one list,
 * which is converted to an array when the property is one.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using GalraLio.Shared.Data.Serialization;

namespace GalraLio.Data.RemoteConfiguration
{
    /// <summary>
    /// Makes the action that fills one [ConfigJsonProperty] property of a config object from
    /// ConfigApplier's values, parsed by Parser into the property's type.
    /// </summary>
    public class ConfigPropertyFillerFactory
    {
        /// <summary>
        /// The open generic ParseJson, closed over the target type in Parse.
        /// </summary>
        private static readonly MethodInfo ParseJsonMethod = typeof(IConfigParser).GetMethod(nameof(IConfigParser.ParseJson));

        public IConfigProvider ConfigApplier { get; set; }

        public IConfigParser Parser { get; set; }

        /// <summary>
        /// The action throws KeyNotFoundException when no value exists for the key, and leaves
        /// the property as it is.
        /// </summary>
        public Action<object> Create(PropertyInfo property, ConfigJsonPropertyAttribute attribute)
        {
            // The setter check runs when the delegate is made, not when it is run.
            if (!property.CanWrite)
            {
                throw new InvalidOperationException($"{property.DeclaringType?.Name}.{property.Name} has no setter for config \"{attribute.Key}\".");
            }

            if (attribute.IsMultiConfig)
            {
                return target => property.SetValue(target, ReadMulti(property.PropertyType, attribute.Key));
            }

            return target => property.SetValue(target, Parse(Read(attribute.Key), property.PropertyType));
        }

        private string Read(string key)
        {
            // An empty value counts as missing.
            if (!ConfigApplier.TryGetValue(key, out string value) || string.IsNullOrEmpty(value))
            {
                throw new KeyNotFoundException($"No config value under \"{key}\".");
            }
            return value;
        }

        private object ReadMulti(Type collectionType, string key)
        {
            Type elementType = ElementTypeOf(collectionType);
            // Keys are ordered by their number, not as text: with Items, Items_10, Items_2 and
            // Items_x present, the order is Items, Items_2, Items_10, and Items_x is dropped. Gaps
            // in the numbering are allowed.
            var keys = ConfigApplier.Keys
                .Select(k => new {Key = k, Order = OrderOf(k, key)})
                .Where(k => k.Order >= 0)
                .OrderBy(k => k.Order)
                .Select(k => k.Key)
                .ToList();
            if (keys.Count == 0)
            {
                throw new KeyNotFoundException($"No config value under \"{key}\" or \"{key}_N\".");
            }

            var elements = (IList) Activator.CreateInstance(typeof(List<>).MakeGenericType(elementType));
            foreach (string elementKey in keys)
            {
                string text = Read(elementKey);
                // A value starting with [ is read as an array of elements and its items are
                // appended, so Items holding [1,2] and Items_1 holding 3 give 1, 2, 3.
                if (text.TrimStart().StartsWith("["))
                {
                    foreach (object element in (IEnumerable) Parse(text, elementType.MakeArrayType()))
                    {
                        elements.Add(element);
                    }
                }
                else
                {
                    elements.Add(Parse(text, elementType));
                }
            }

            if (collectionType.IsArray)
            {
                Array array = Array.CreateInstance(elementType, elements.Count);
                elements.CopyTo(array, 0);
                return array;
            }
            return elements;
        }

        /// <summary>
        /// 0 for the key itself, N for key_N, -1 for other keys.
        /// </summary>
        private static long OrderOf(string candidate, string key)
        {
            if (candidate == key)
            {
                return 0;
            }

            string prefix = key + "_";
            // Only a positive number after the prefix counts, so key_0 and key_-1 give -1, as does
            // a number too large for long.
            return candidate.StartsWith(prefix, StringComparison.Ordinal)
                   && long.TryParse(candidate.Substring(prefix.Length), out long index) && index > 0
                ? index
                : -1;
        }

        private static Type ElementTypeOf(Type collectionType)
        {
            if (collectionType.IsArray)
            {
                return collectionType.GetElementType();
            }

            // Accepts generic types that a List of the first type argument can be assigned to,
            // such as List, IList or IEnumerable of it.
            if (collectionType.IsGenericType && collectionType.IsAssignableFrom(typeof(List<>).MakeGenericType(collectionType.GetGenericArguments()[0])))
            {
                return collectionType.GetGenericArguments()[0];
            }

            throw new InvalidOperationException($"A multi config needs an array or list property, not {collectionType.Name}.");
        }

        private object Parse(string text, Type type)
        {
            // A string target whose text is not quoted is taken as plain text; quoted text is read
            // as a JSON string.
            if (type == typeof(string) && !text.TrimStart().StartsWith("\""))
            {
                return Parser.ParseFromString(text);
            }

            try
            {
                return ParseJsonMethod.MakeGenericMethod(type).Invoke(Parser, new object[] {text});
            }
            catch (TargetInvocationException e) when (e.InnerException != null)
            {
                // Unwraps the reflection wrapper so that callers see the parser's own exception
                // and message.
                throw e.InnerException;
            }
        }
    }
}
