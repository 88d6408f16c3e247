/*
 * Wraps the application's isolated-storage settings dictionary as a static key-value store. Every
 * write goes through Set, which adds or overwrites the key and then saves. The typed getter writes
 * the default back on a miss, so later reads find it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO.IsolatedStorage;

namespace Weather.Mobile.Core.LocalStorage
{
    public class SettingsStorage
    {
        /// <summary>
        /// Returns the shared ApplicationSettings instance, so all callers read and write one
        /// dictionary.
        /// </summary>
        public static IsolatedStorageSettings Settings
        {
            get
            {
                return IsolatedStorageSettings.ApplicationSettings;
            }
        }

        /// <summary>
        /// 保存指定的键值对，如果键存在则覆盖原值
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        public async static void Set(string key, object value)
        {
            if (!Settings.Contains(key))
            {
                Settings.Add(key, value);
            }
            else
            {
                Settings[key] = value;
            }

            Settings.Save();
        }

        /// <summary>
        /// 获取指定的键的值
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public static object Get(string key, object defaultValue = null)
        {
            // Unlike Get<T>, a miss here returns the default without storing it.
            if (!Settings.Contains(key))
            {
                return defaultValue;
            }
            return Settings[key];
        }

        /// <summary>
        /// 获取指定的键的泛型值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="key"></param>
        /// <returns></returns>
        public static T Get<T>(string key, T defaultValue = default(T))
        {
            if (!Settings.Contains(key))
            {
                // A missing key is first stored with the default and saved, so the value returned
                // below comes from the settings and later untyped Get calls see it too.
                Set(key, defaultValue);
            }
            return (T)Settings[key];
        }

        /// <summary>
        /// 移除指定的键的值
        /// </summary>
        /// <param name="key"></param>
        public static void Remove(string key)
        {
            Settings.Remove(key);
        }
    }
}
