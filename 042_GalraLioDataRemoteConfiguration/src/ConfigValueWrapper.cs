/*
 * Wraps a Firebase Remote Config value or a raw string and stores its text in StringValue,
 * optionally transformed once at construction by a caller-supplied preprocessor.
 */
using System;
using Firebase.RemoteConfig;

namespace GalraLio.Data.RemoteConfiguration
{
    public class ConfigValueWrapper : IConfigValueWrapper
    {
        public string StringValue { get; private set; }

        public ConfigValueWrapper(ConfigValue configValue, Func<string, string> stringPreprocessor)
        {
            // The preprocessor runs only here, so later reads return this stored result.
            StringValue = stringPreprocessor(configValue.StringValue);
        }

        /// <summary>
        /// Passes an identity function, so the text is stored unchanged.
        /// </summary>
        public ConfigValueWrapper(ConfigValue configValue) : this(configValue, value => value)
        {
        
        }

        public ConfigValueWrapper(string value)
        {
            StringValue = value;
        }

        public ConfigValueWrapper(string configValue, Func<string, string> stringPreprocessor)
        {
            StringValue = stringPreprocessor(configValue);
        }
    }
}
