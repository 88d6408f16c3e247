using System;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 天气预报
    /// </summary>
    public class WeatherForecast
    {
        /// <summary>
        /// 白天天气现象编号
        /// </summary>
        public String DaytimeWeatherPhenomenonNumber { get; set; }

        /// <summary>
        /// 晚上天气现象编号
        /// </summary>
        public String NightWeatherPhenomenonNumber { get; set; }

        /// <summary>
        /// Holds the raw value as stored. The property converts it on each read.
        /// </summary>
        public String _daytimeTemperature;
        /// <summary>
        /// 白天温度
        /// </summary>
        public String DaytimeTemperature
        {
            // The value returned depends on the current Settings conversion, not only on what was
            // stored.
            get
            {
                return Settings.ConvertTemperature(_daytimeTemperature);
            }
            set { _daytimeTemperature = value; }
        }

        /// <summary>
        /// Holds the raw value as stored. The property converts it on each read.
        /// </summary>
        public String _nightTemperature;
        /// <summary>
        /// 晚上温度
        /// </summary>
        public String NightTemperature
        {
            // The value returned depends on the current Settings conversion, not only on what was
            // stored.
            get
            {
                return Settings.ConvertTemperature(_nightTemperature);
            }
            set { _nightTemperature = value; }
        }

        /// <summary>
        /// 白天风向编号
        /// </summary>
        public String DaytimeWindDirectionNumber { get; set; }

        /// <summary>
        /// 晚上风向编号
        /// </summary>
        public String NightWindDirectionNumber { get; set; }

        /// <summary>
        /// 白天风力编号
        /// </summary>
        public String DaytimeWindPowerNumber { get; set; }

        /// <summary>
        /// 晚上风力编号
        /// </summary>
        public String NightWindPowerNumber { get; set; }

        /// <summary>
        /// 日出时间
        /// </summary>
        public String SunriseTime { get; set; }

        /// <summary>
        /// 日落时间
        /// </summary>
        public String SunsetTime { get; set; }
    }
}
