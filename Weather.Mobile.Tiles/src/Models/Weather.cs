/*
 * Holds one city's weather as WeatherFactory.CreateWeather fills it from a single service
 * response.
 */
using System.Collections.Generic;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 一个城市的天气：日期、城市、实况、预报、指数和预警
    /// </summary>
    public class Weather
    {
        public List<WeatherTime> Times { get; set; }

        /// <summary>
        /// Null when the city section is missing or has no keys; Live behaves the same way.
        /// </summary>
        public WeatherCity City { get; set; }

        public WeatherLive Live { get; set; }

        public List<WeatherForecast> Forecasts { get; set; }

        public List<WeatherIndex> Indexs { get; set; }

        public List<WeatherWarning> Warnings { get; set; }
    }
}
