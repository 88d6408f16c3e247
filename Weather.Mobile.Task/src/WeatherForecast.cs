using System;
using System.IO.IsolatedStorage;

namespace Weather.Mobile.Task
{
    /// <summary>
    /// Represent a forecast of weather at the point.
    /// </summary>
    public class WeatherForecast
    {
        public static IsolatedStorageSettings Settings
        {
            get { return IsolatedStorageSettings.ApplicationSettings; }
        }

        /// <summary>
        /// Returns the stored setting, or defaultValue when the key has never been saved.
        /// </summary>
        public static object Get(string key, object defaultValue = null)
        {
            if (!Settings.Contains(key))
            {
                return defaultValue;
            }
            else
            {
                return Settings[key];
            }
        }
        private const string TemperatureUnitSettingKey = "TemperatureUnitSetting";

        private const string TemperatureUnitSettingDefault = "Celsius";

        /// <summary>
        /// Converts a stored Celsius string for display. Empty input gives "", and the unit is read
        /// from settings on every call, so changing it takes effect the next time the property is
        /// read. Any unit value other than "Celsius" means Fahrenheit.
        /// </summary>
        public static string ConvertTemperature(string celsius)
        {
            if (string.IsNullOrEmpty(celsius))
            {
                return "";
            }
            var iCel = int.Parse(celsius);
            var cur = Get(TemperatureUnitSettingKey, TemperatureUnitSettingDefault).ToString();
            bool isCel = cur == TemperatureUnitSettingDefault;
            // Rounded to the nearest degree: 21 gives 69.8, shown as 70; -3 gives 26.6, shown as
            // 27. Non-numeric input throws at int.Parse above.
            return isCel ? celsius : ((int)Math.Round(iCel * 9 / 5.0 + 32)).ToString();
        }
        
        /// <summary>
        /// Daytime weather phenomenon number string in the weather condition table.
        /// </summary>
        public string DaytimeWeatherPhenomenonNumber { get; set; }

        /// <summary>
        /// Night weather phenomenon number string in the weather condition table.
        /// </summary>
        public string NightWeatherPhenomenonNumber { get; set; }

        /// <summary>
        /// Daytime temperature.
        /// </summary>
        public string DaytimeTemperature { get { return ConvertTemperature(_daytimeTemperature); }  set { _daytimeTemperature = value; } }

        /// <summary>
        /// Night temperature.
        /// </summary>
        public string NightTemperature { get { return ConvertTemperature(_nightTemperature); } set { _nightTemperature = value; } }

        /// <summary>
        /// Daytime wind direction number string in the wind direction table.
        /// </summary>
        public string DaytimeWindDirectionNumber { get; set; }

        /// <summary>
        /// Night wind direction number string in the wind direction table.
        /// </summary>
        public string NightWindDirectionNumber { get; set; }

        /// <summary>
        /// Daytime wind power number string in the wind power table.
        /// </summary>
        public string DaytimeWindPowerNumber { get; set; }

        /// <summary>
        /// Night wind power number string in the wind power table.
        /// </summary>
        public string NightWindPowerNumber { get; set; }

        /// <summary>
        /// Sunrise time
        /// </summary>
        public string SunriseTime { get; set; }
        
        /// <summary>
        /// Sunset time
        /// </summary>
        public string SunsetTime { get; set; }

        /// <summary>
        /// Holds the raw Celsius value; the DaytimeTemperature getter converts it on each read.
        /// </summary>
        public string _daytimeTemperature;

        public string _nightTemperature;
    }
}
