/*
 * Aggregate result of one fetch. As built by the factory, its lists are never null, while City and
 * Live may be null.
 */
using System.Collections.Generic;

namespace Weather.Mobile.Models
{
    public class Weather
    {
        public List<WeatherTime> Times { get; set; }

        public WeatherCity City { get; set; }

        public WeatherLive Live { get; set; }

        public List<WeatherForecast> Forecasts { get; set; }

        public List<WeatherIndex> Indexs { get; set; }

        public List<WeatherWarning> Warnings { get; set; }
    }
}
