/*
 * Holds current conditions as string arrays and reads the temperature unit from application
 * settings. Temperatures keeps raw Celsius text in _temperatures and converts each value on every
 * read, so a unit change shows up without rebuilding the object.
 */
using System;
using System.IO.IsolatedStorage;
using System.Linq;

namespace Weather.Mobile.Task
{
        /// <summary>
    /// Represent weather condition.
    /// </summary>
    public class WeatherLive
    {
        public static IsolatedStorageSettings Settings
        {
            get { return IsolatedStorageSettings.ApplicationSettings; }
        }
        
        private const string TemperatureUnitSettingKey = "TemperatureUnitSetting";
        private const string TemperatureUnitSettingDefault = "Celsius";
        /// <summary>
        /// Only an exact match with "Celsius" gives °C; a stored "celsius" or "Fahrenheit" both
        /// give °F.
        /// </summary>
        public static string TemperatureUnitText { get
        {
            var cur = Get(TemperatureUnitSettingKey, TemperatureUnitSettingDefault).ToString();
            bool isCel = cur == TemperatureUnitSettingDefault;
            return isCel ? "°C" : "°F";

        } }

        public static object Get(string key, object defaultValue = null)
        {
            // A missing key returns defaultValue; a key stored with a null value returns null, and
            // the callers' ToString would then throw.
            if (!Settings.Contains(key))
            {
                return defaultValue;
            }
            else
            {
                return Settings[key];
            }
        }

        public static string ConvertTemperature(string celsius)
        {
            if (string.IsNullOrEmpty(celsius))
            {
                return "";
            }
            // Parsing comes before the unit check, so non-numeric text throws even in Celsius
            // mode; 37 converts to 98.6, shown as 99.
            var iCel = int.Parse(celsius);
            var cur = Get(TemperatureUnitSettingKey, TemperatureUnitSettingDefault).ToString();
            bool isCel = cur == TemperatureUnitSettingDefault;
            // Same rounding formula as in WeatherForecast, so 21 °C shows as 70 °F in both
            // places.
            return isCel ? celsius : ((int)Math.Round(iCel * 9 / 5.0 + 32)).ToString();
        }
        /// <summary>
        /// Temperatures
        /// </summary>
        public string[] Temperatures { get { return _temperatures.Select(ConvertTemperature).ToArray(); }  set { _temperatures = value; } }
        
        /// <summary>
        /// Humidities
        /// </summary>
        public string[] Humidities { get; set; }
        
        /// <summary>
        /// Wind powers
        /// </summary>
        public string[] WindPowers { get; set; }
        
        /// <summary>
        /// Wind directions
        /// </summary>
        public string[] WindDirections { get; set; }
        
        /// <summary>
        /// Weather phenomenon numbers
        /// </summary>
        public string[] WeatherPhenomenonNumbers { get; set; }

        /// <summary>
        /// Precipitations
        /// </summary>
        public string[] Precipitations { get; set; }

        /// <summary>
        /// Release time
        /// </summary>
        public string ReleaseTime { get; set; }

        /// <summary>
        /// Reading Temperatures while this is null throws, because Select runs on it.
        /// </summary>
        public string[] _temperatures;
    }
}
