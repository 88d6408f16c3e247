/*
 * Plain record of a city's names, region, codes and position, copied by the factory from fields c1
 * to c15. Every value, including longitude, latitude and altitude, stays the string received, so
 * callers must parse numbers themselves.
 */
using System.Windows;

namespace Weather.Mobile.Models
{
    public class WeatherCity
    {
        public string Id { set; get; }
        public string EnName { set; get; }
        public string CnName { set; get; }
        public string AreaEnName { set; get; }
        public string AreaCnName { set; get; }
        public string ProvinceEnName { set; get; }
        public string ProvinceCnName { set; get; }
        public string CountryEnName { set; get; }
        public string CountryCnName { set; get; }
        public string Level { set; get; }
        public string AreaCode { set; get; }
        public string Zip { set; get; }
        public string Longitude { set; get; }
        public string Latitude { set; get; }
        public string Altitude { set; get; }
    }
}
