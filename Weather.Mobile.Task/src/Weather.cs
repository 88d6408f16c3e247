using System.Collections.Generic;

namespace Weather.Mobile.Task
{
    /// <summary>
    /// A helper class to encapsulate Weather API V1 Data.
    /// </summary>
    public class Weather
    {
        /// <summary>
        /// Time message
        /// </summary>
        public List<WeatherTime> Times { get; set; }

        /// <summary>
        /// City information
        /// </summary>
        public WeatherCity City { get; set; }
        
        /// <summary>
        /// Current weather condition
        /// </summary>
        public WeatherLive Live { get; set; }
        
        /// <summary>
        /// Forecasts
        /// </summary>
        public List<WeatherForecast> Forecasts { get; set; }

        /// <summary>
        /// Indexs
        /// </summary>
        public List<WeatherIndex> Indexs { get; set; }
        
        /// <summary>
        /// Severe warnings.
        /// </summary>
        public List<WeatherWarning> Warnings { get; set; }
    }
}
