/*
 * Loads a city table from a bundled CSV asset into a static list the first time the class is used,
 * and offers two lookups: the region code for a province name, and a city name taken from the
 * location string fetched for a longitude/latitude pair. Only Id and the three names carry
 * DataMember, so only they are serialized.
 */
using RalneLio;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Weather.Mobile.Core.LocalStorage;

namespace Weather.Mobile.Models
{
    [DataContract]
    public class City
    {
        public static readonly string CountryCode = "101000000";

        [DataMember]
        public string Id
        {
            get; set;
        }

        public string AreaPinyin
        {
            get; set;
        }

        public string CityPinyin
        {
            get; set;
        }

        public string ProvincePinyin
        {
            get; set;
        }

        [DataMember]
        public string AreaName
        {
            get; set;
        }

        [DataMember]
        public string CityName
        {
            get; set;
        }

        [DataMember]
        public string ProvinceName
        {
            get; set;
        }

        public string AreaCode
        {
            get; set;
        }

        public string ZipCode
        {
            get; set;
        }

        public string WeatherCode
        {
            get; set;
        }

        public string Spell { get; set; }

        public static List<City> Cities { get; private set; }

        /// <summary>
        /// Keys are region codes and values are province names; lookups return the first matching
        /// entry only.
        /// </summary>
        static readonly Dictionary<string, string[]> RegionProvince = new Dictionary<string, string[]>()
        {
            {"101990000",new[]{"广东","广西","海南"}},
            {"101980000",new[]{"宁夏","新疆","青海","陕西","甘肃"}},
            {"101970000",new[]{"四川","云南","贵州","西藏","重庆"}},
            {"101960000",new[]{"山东","江苏","安徽","浙江","福建","上海"}},
            {"101950000",new[]{"北京","天津","河北","山西","内蒙古"}},
            {"101940000",new[]{"辽宁","吉林","黑龙江"}},
        };

        static City()
        {
            Cities = new List<City>();

            var content = FileStorage.Read("/Weather.Mobile;component/Assets/CityData.csv");
            // Splitting on both CR and LF, with empty entries dropped, handles either line ending;
            // no header is skipped, so every non-empty line becomes a City.
            var rows = content.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries);
            foreach (var row in rows)
            {
                // Spaces and double quotes are stripped from the whole row before splitting, and
                // each row needs at least 11 comma-separated fields.
                var fields = row.Replace(" ", "").Replace("\"", "").Split(',');
                Cities.Add(new City
                {
                    Id = fields[0],
                    AreaPinyin = fields[1],
                    AreaName = fields[2],
                    CityPinyin = fields[3],
                    CityName = fields[4],
                    ProvincePinyin = fields[5],
                    ProvinceName = fields[6],
                    AreaCode = fields[7],
                    ZipCode = fields[8],
                    WeatherCode = fields[9],
                    Spell = fields[10]
                });
            }
        }

        public static string GetRegionByProvince(string provinceName)
        {
            // Matching is exact on the whole name. With no match, FirstOrDefault yields a default
            // pair whose Key is null, so null is returned. For example, 四川 gives 101970000.
            return RegionProvince.FirstOrDefault(d => d.Value.Contains(provinceName)).Key;
        }

        public static async Task<string> GetCityByIp(string longitude, string latitude)
        {
            try
            {
                var strAddress = await (new Geo()).GetGps(longitude, latitude);

                if (!string.IsNullOrEmpty(strAddress))
                {
                    if (strAddress.IndexOf('+') > -1)
                    {
                        var strs = strAddress.Split('+');
                        // For a result such as A+B+C, Split gives A, B and C, and B is returned.
                        return strs[1];
                    }
                }
            }
            catch (Exception)
            {
            }

            // Reached when the result is empty, lacks a '+' or any exception was swallowed.
            return "";
        }
    }
}
