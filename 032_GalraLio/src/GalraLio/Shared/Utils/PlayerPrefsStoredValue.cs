/*
 * Each supported type maps to a PlayerPrefs call: bool is stored as the int 1 or 0, int and float
 * as they are, and any other type as a string through Convert.
 */
using System;
using UnityEngine;

namespace GalraLio.Shared.Utils
{
    /// <summary>
    /// A value kept in PlayerPrefs under the key; reading a key never written gives default(T).
    /// Supports bool, int, float and string.
    /// </summary>
    public class PlayerPrefsStoredValue<T>
    {
        private readonly string key;

        public PlayerPrefsStoredValue(string key)
        {
            this.key = key;
        }

        public T Value
        {
            get
            {
                // This check comes first so that a missing key gives default(T), such as false or
                // 0, instead of the fallback PlayerPrefs would return.
                if (!PlayerPrefs.HasKey(key))
                    return default(T);

                if (typeof(T) == typeof(bool))
                    return (T) (object) (PlayerPrefs.GetInt(key) != 0);
                if (typeof(T) == typeof(int))
                    return (T) (object) PlayerPrefs.GetInt(key);
                if (typeof(T) == typeof(float))
                    return (T) (object) PlayerPrefs.GetFloat(key);
                return (T) Convert.ChangeType(PlayerPrefs.GetString(key), typeof(T));
            }
            set
            {
                if (value is bool flag)
                    PlayerPrefs.SetInt(key, flag ? 1 : 0);
                else if (value is int number)
                    PlayerPrefs.SetInt(key, number);
                else if (value is float real)
                    PlayerPrefs.SetFloat(key, real);
                else
                    PlayerPrefs.SetString(key, Convert.ToString(value));
                PlayerPrefs.Save();
            }
        }
    }
}
