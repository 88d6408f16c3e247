/*
 * Holds the city section of a weather response; WeatherFactory.CreateCity fills each property as a
 * string from keys c1 to c15, in declaration order.
 */
using System;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 城市信息 (c1..c15)
    /// </summary>
    public class WeatherCity
    {
        public String Id { get; set; }
        public String AreaEnName { get; set; }
        public String AreaCnName { get; set; }
        public String EnName { get; set; }
        public String CnName { get; set; }
        public String ProvinceEnName { get; set; }
        public String ProvinceCnName { get; set; }
        public String CountryEnName { get; set; }
        public String CountryCnName { get; set; }
        public String Level { get; set; }
        public String AreaCode { get; set; }
        public String Zip { get; set; }
        /// <summary>
        /// Longitude, latitude and altitude are kept as the response's strings and are not parsed
        /// to numbers.
        /// </summary>
        public String Longitude { get; set; }
        public String Latitude { get; set; }
        public String Altitude { get; set; }
    }
}
