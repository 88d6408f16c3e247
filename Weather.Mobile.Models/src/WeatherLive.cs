/*
 * Holds live readings as parallel string arrays, produced by splitting '|'-separated series.
 */
using System.Linq;

namespace Weather.Mobile.Models
{
    public class WeatherLive
    {
        public string[] _temperatures;

        /// <summary>
        /// Keeps the raw, already filled values and converts each element on every read, so the
        /// getter builds a new array each time and follows the current unit setting.
        /// </summary>
        public string[] Temperatures
        {
            set
            {
                _temperatures = value;
            }
            get
            {
                return _temperatures.Select(Settings.ConvertTemperature).ToArray();
            }
        }

        public string[] Humidities { set; get; }
        public string[] WindPowers { set; get; }
        public string[] WindDirections { set; get; }
        public string[] WeatherPhenomenonNumbers { set; get; }
        public string[] Precipitations { set; get; }
        public string ReleaseTime { set; get; }
    }
}
