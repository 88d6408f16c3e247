using System.IO.IsolatedStorage;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// The temperature unit the app stores under "TemperatureUnitSetting" ("Celsius" unless set),
    /// read on each call, so the tile models and the agent follow the user's choice.
    /// </summary>
    public static class Settings
    {
        private const string TemperatureUnitSettingKey = "TemperatureUnitSetting";
        private const string TemperatureUnitSettingDefault = "Celsius";

        private static bool IsCelsius
        {
            get
            {
                string unit;
                return !IsolatedStorageSettings.ApplicationSettings.TryGetValue(TemperatureUnitSettingKey, out unit) || unit == TemperatureUnitSettingDefault;
            }
        }

        /// <summary>
        /// "" for an empty value; otherwise the Celsius integer as is, or in Fahrenheit rounded to
        /// the nearest degree (25 gives 77, 21 gives 70) for any other unit.
        /// </summary>
        public static string ConvertTemperature(string celsius)
        {
            if (string.IsNullOrEmpty(celsius))
            {
                return "";
            }
            int value = int.Parse(celsius);
            return IsCelsius ? celsius : ((int)System.Math.Round(value * 9 / 5.0 + 32)).ToString();
        }

        public static string TemperatureUnitText
        {
            get { return IsCelsius ? "°C" : "°F"; }
        }
    }
}
