/*
 * Exposes user preferences as static properties. Each one reads through SettingsStorage.Get with a
 * key and a fallback, and writes through SettingsStorage.Set with the same key. Nothing is cached
 * here, so every read goes back to the storage call. ConvertTemperature and TemperatureUnitText
 * test TemperatureUnitSetting on each call, so model getters that convert temperatures always
 * follow the current unit.
 */
using System;
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Windows.Controls;
using Weather.Mobile.Core.LocalStorage;

namespace Weather.Mobile.Models
{
    public class Settings
    {
        /// <summary>
        /// The string values, not the constant names, are what is passed to storage, and some
        /// differ from their names; for example, CityListSettingKey's value itself ends in Key.
        /// </summary>
        private const string TemperatureUnitSettingKey = "TemperatureUnitSetting";
        private const string WindpowerUnitSettingKey = "WindpowerUnitSetting";
        private const string DateFormatSettingKey = "DateFormatSetting";
        private const string OpenGPSLocateSettingKey = "OpenGPSLocateSetting";
        private const string OpenNoticeSettingKey = "OpenNoticeSetting";
        private const string CityListSettingKey = "CityListSettingKey";
        private const string IndexListSettingKey = "IndexListSettingKey";
        private const string UpdateIntervalSettingKey = "UpdateIntervalSettingKey";
        private const string EnbleLiveUpdateSettingKey = "EnbleLiveUpdateKey";
        private const string SinaWeiboAccessTokenSettingKey = "SinaWeiboAccessTokenSettingKey";
        private const string SinaWeiboRefleshTokenSettingKey = "SinaWeiboRefleshTokenSettingKey";
        private const string SinaWeiboAccessTokenExpireTimeSettingKey = "SinaWeiboAccessTokenExpireTimeSettingKey";

        /// <summary>
        /// Fallbacks returned while nothing is stored under the matching key; "Celsius" is also the
        /// value the unit tests compare against.
        /// </summary>
        private const string TemperatureUnitSettingDefault = "Celsius";
        private const string WindpowerUnitSettingDefault = "Level";
        private const string DateFormatSettingDefault = "yyyy-MM-dd";
        private const bool OpenGPSLocateSettingDefault = false;
        private const bool OpenNoticeSettingDefault = false;
        private const int UpdateIntervalSettingDefault = 0;
        private const bool EnbleLiveUpdateSettingDefault = true;

        /// <summary>
        /// Returns "" for null or empty input. Otherwise the input must be an integer string,
        /// because it is parsed before the unit check. When the unit is "Celsius" the input comes
        /// back unchanged; any other unit value gets Fahrenheit rounded to the nearest degree.
        /// Examples: 25 gives 25*9/5+32 = 77, 21 gives 69.8, shown as 70, and -3 gives 26.6,
        /// shown as 27.
        /// </summary>
        public static string ConvertTemperature(string celsius)
        {
            if (string.IsNullOrEmpty(celsius))
            {
                return "";
            }
            int value = int.Parse(celsius);
            if (TemperatureUnitSetting == TemperatureUnitSettingDefault)
            {
                return celsius;
            }
            return ((int)Math.Round(value * 9 / 5.0 + 32)).ToString();
        }

        /// <summary>
        /// Any stored unit other than "Celsius" shows as °F, matching ConvertTemperature's test.
        /// </summary>
        public static string TemperatureUnitText
        {
            get
            {
                return TemperatureUnitSetting == TemperatureUnitSettingDefault ? "°C" : "°F";
            }
        }

        public static string TemperatureUnitSetting
        {
            get
            {
                return SettingsStorage.Get(TemperatureUnitSettingKey, TemperatureUnitSettingDefault);
            }
            set
            {
                SettingsStorage.Set(TemperatureUnitSettingKey, value);
            }
        }

        public static string WindpowerUnitSetting
        {
            get
            {
                return SettingsStorage.Get(WindpowerUnitSettingKey, WindpowerUnitSettingDefault);
            }
            set
            {
                SettingsStorage.Set(WindpowerUnitSettingKey, value);
            }
        }

        public static string DateFormatSetting
        {
            get
            {
                return SettingsStorage.Get(DateFormatSettingKey, DateFormatSettingDefault);
            }
            set
            {
                SettingsStorage.Set(DateFormatSettingKey, value);
            }
        }

        public static bool OpenGPSLocateSetting
        {
            get
            {
                return SettingsStorage.Get(OpenGPSLocateSettingKey, OpenGPSLocateSettingDefault);
            }
            set
            {
                SettingsStorage.Set(OpenGPSLocateSettingKey, value);
            }
        }

        public static bool OpenNoticeSetting
        {
            get
            {
                return SettingsStorage.Get(OpenNoticeSettingKey, OpenNoticeSettingDefault);
            }
            set
            {
                SettingsStorage.Set(OpenNoticeSettingKey, value);
            }
        }

        public static int UpdateIntervalSetting
        {
            get
            {
                return SettingsStorage.Get(UpdateIntervalSettingKey, UpdateIntervalSettingDefault);
            }
            set
            {
                SettingsStorage.Set(UpdateIntervalSettingKey, value);
            }
        }

        /// <summary>
        /// The fallback is a new empty list on every read, so a missing entry never yields null;
        /// IndexListSetting follows the same pattern.
        /// </summary>
        public static List<string> CityListSetting 
        {
            get
            {
                return SettingsStorage.Get(CityListSettingKey, new List<string>());
            }
            set
            {
                SettingsStorage.Set(CityListSettingKey, value);
            }
        }

        public static List<string> IndexListSetting 
        {
            get
            {
                return SettingsStorage.Get(IndexListSettingKey, new List<string>());
            }
            set
            {
                SettingsStorage.Set(IndexListSettingKey, value);
            }
        }

        /// <summary>
        /// SinaWeibo配置
        /// </summary>
        public static string SinaWeiboAccessTokenSetting
        {
            get
            {
                return SettingsStorage.Get(SinaWeiboAccessTokenSettingKey, string.Empty);
            }
            set
            {
               SettingsStorage.Set(SinaWeiboAccessTokenSettingKey,value);
            }
        }

        /// <summary>
        /// The fallback is computed at read time as one hour after now, so while nothing is stored,
        /// the expiry moves forward with every read.
        /// </summary>
        public static DateTime SinaWeiboAccessTokenExpireTimeSetting
        {
            get
            {
                return SettingsStorage.Get(SinaWeiboAccessTokenExpireTimeSettingKey, DateTime.Now.AddSeconds(3600));
            }
            set
            {
                SettingsStorage.Set(SinaWeiboAccessTokenExpireTimeSettingKey, value);
            }
        }

        public static string SinaWeiboRefleshTokenSetting
        {
            get
            {
                return SettingsStorage.Get(SinaWeiboRefleshTokenSettingKey, string.Empty);
            }
            set
            {
                SettingsStorage.Set(SinaWeiboRefleshTokenSettingKey, value);
            }
        }

        /// <summary>
        /// These last three properties pass literal keys instead of constants; LockScreenCity's key
        /// has a Key suffix that the other two lack.
        /// </summary>
        public static string ChannelUri
        {
            get
            {
                return SettingsStorage.Get("ChannelUri", string.Empty);
            }
            set
            {
                SettingsStorage.Set("ChannelUri", value);
            }
        }

        public static string DefaultCity
        {
            get
            {
                return SettingsStorage.Get("DefaultCity", string.Empty);
            }
            set
            {
                SettingsStorage.Set("DefaultCity", value);
            }
        }

        public static string LockScreenCity
        {
            get
            {
                return SettingsStorage.Get("LockScreenCityKey", "");
            }
            set
            {
                SettingsStorage.Set("LockScreenCityKey", value);
            }
        }
    }
}
