/*
 * Holds one day's forecast. Each temperature property stores the raw value given by the factory
 * and converts it on every read through Settings.ConvertTemperature, so a change of unit shows
 * without a new fetch.
 */
using Weather.Mobile.Core.LocalStorage;
using RalneLio;


namespace Weather.Mobile.Models
{
    public class WeatherForecast
    {
        public string DaytimeWeatherPhenomenonNumber { set; get; }
        public string NightWeatherPhenomenonNumber { set; get; }
        /// <summary>
        /// Raw stored temperature; reading the property instead yields "" for a null or empty
        /// value.
        /// </summary>
        public string _daytimeTemperature;
        public string DaytimeTemperature
        {
            set { _daytimeTemperature = value; }
            get { return Settings.ConvertTemperature(_daytimeTemperature); }
        }
        public string _nightTemperature;
        public string NightTemperature
        {
            set { _nightTemperature = value; }
            get { return Settings.ConvertTemperature(_nightTemperature); }
        }
        public string DaytimeWindDirectionNumber { set; get; }
        public string NightWindDirectionNumber { set; get; }
        public string DaytimeWindPowerNumber { set; get; }
        public string NightWindPowerNumber { set; get; }
        public string SunriseTime { set; get; }
        public string SunsetTime { set; get; }
    }
}
