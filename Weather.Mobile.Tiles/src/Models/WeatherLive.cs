using System;
using System.Linq;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 实况数据
    /// </summary>
    public class WeatherLive
    {
        /// <summary>
        /// Holds the raw values. The getter returns a new converted array on each read, so writing
        /// into that array does not change the stored values.
        /// </summary>
        public String[] _temperatures;
        /// <summary>
        /// 对应城市实时温度数据集（实时、最低、最高、体感温度）
        /// </summary>
        public String[] Temperatures
        {
            get
            {
                // Throws if read before a value has been set, because Select needs a non-null
                // source.
                return _temperatures.Select(Settings.ConvertTemperature).ToArray();
            }
            set
            {
                _temperatures = value;
            }
        }

        /// <summary>
        /// 对应城市实时湿度数据集（实时、最低、最高数据）
        /// </summary>
        public String[] Humidities { get; set; }

        /// <summary>
        /// 对应城市实时风力数据集（实时、最低、最高数据）
        /// </summary>
        public String[] WindPowers { get; set; }

        /// <summary>
        /// 对应城市实时风向编号集
        /// </summary>
        public String[] WindDirections { get; set; }

        /// <summary>
        /// 对应城市实时天气现象编号集
        /// </summary>
        public String[] WeatherPhenomenonNumbers { get; set; }

        /// <summary>
        /// 对应城市实时降水数据集（实时、最低、最高数据）
        /// </summary>
        public String[] Precipitations { get; set; }

        /// <summary>
        /// 天气实况发布时间
        /// </summary>
        public String ReleaseTime { get; set; }
    }
}
