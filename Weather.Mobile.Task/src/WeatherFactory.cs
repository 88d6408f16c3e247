/*
 * Builds a Weather object for one city from the JSON sections returned by
 * WeatherAsyncTask.GetWeatherData, requested in Chinese. CreateWeather awaits the fetch, takes six
 * sections off the result and hands each to its own builder, which copies short JSON keys into
 * named properties and cleans some values: dates get dashes, '?' placeholders are removed or
 * replaced, and pipe-joined values are split. The list builders return an empty list for a null
 * array, while CreateCity and CreateLive return null for a null or empty object. The return type
 * is spelled System.Threading.Tasks.Task because inside this namespace the bare name Task resolves
 * to the namespace Weather.Mobile.Task.
 */
using System.Collections.Generic;
using System.IO.IsolatedStorage;
using System.Json;
using System.Threading.Tasks;
using RalneLio;
using Language = RalneLio.Language;
using System.Linq;
using System;

namespace Weather.Mobile.Task
{
    /// <summary>
    /// A factory method class to create a weather instance.
    /// </summary>
    public class WeatherFactory
    {
        /// <summary>
        /// Delimiter for values the feed packs into one string, such as sunrise with sunset, or the
        /// series of live readings.
        /// </summary>
        private const char Separated = '|';

        /// <summary>
        /// Create a weather instance
        /// </summary>
        /// <param name="cityId">city identity</param>
        /// <returns>A weather instance</returns>
        public static async System.Threading.Tasks.Task<Weather> CreateWeather(string cityId)
        {
            // The fetch has no try/catch here, so any failure from GetWeatherData reaches the
            // caller and no partial Weather is built.
            var data = await new WeatherAsyncTask().GetWeatherData(cityId, Language.ZH_CN);

            // Each section is passed to its builder unchanged; a null section gives an empty list,
            // or a null City or Live, rather than an error.
            var timeInfo = data.timeInfo;
            var forecastInfo = data.weatherForecastInfo;
            var cityInfo = data.cityInfo;
            var factInfo = data.weatherFactInfo;
            var indexInfo = data.indexInfo;
            var warningInfo = data.warningInfo;

            // Initializers run in the order written, and an exception in any builder, such as a
            // malformed date or sunrise value, discards the whole result.
            return new Weather
                       {
                           Times = CreateTimes(timeInfo),
                           Forecasts = CreateForecasts(forecastInfo),
                           City = CreateCity(cityInfo),
                           Live = CreateLive(factInfo),
                           Indexs = CreateIndexs(indexInfo),
                           Warnings = CreateWarning(warningInfo)
                       };
        }

        /// <summary>
        /// Create a list of time by json object.
        /// </summary>
        /// <param name="timeInfo">time info</param>
        /// <returns>A list of time</returns>
        internal static List<WeatherTime> CreateTimes(JsonArray timeInfo)
        {
            // Created before the null check so the caller gets an empty list rather than null.
            var times = new List<WeatherTime>();
            if (timeInfo == null)
                return times;

            foreach (var value in timeInfo)
            {
                // Keys t1 to t13 map in order to the properties below. t1 is expected as eight
                // digits: "20140305" becomes "2014-0305" after the first Insert, then
                // "2014-03-05", since index 7 counts the dash just added; a null t1 throws
                // NullReferenceException and one of fewer than six characters throws
                // ArgumentOutOfRangeException. Week has every 天 replaced with 日.
                times.Add(new WeatherTime
                              {
                                  SolarCalendar = ((string)value["t1"]).Insert(4, "-").Insert(7, "-"),
                                  LunarCalendar = value["t2"],
                                  AlmanacInfo = value["t3"],
                                  Week = ((string)value["t4"]).Replace("天", "日"),
                                  Timezone = value["t5"],
                                  SolarTerms = value["t6"],
                                  Festival = value["t7"],
                                  LunarStatement = value["t8"],
                                  LunarDay = value["t9"],
                                  Zodiac = value["t10"],
                                  AlmanacTaboo = value["t11"],
                                  Constellation = value["t12"],
                                  CarLimitNum = value["t13"]
                              });
            }
            return times;
        }

        /// <summary>
        /// Create a list of forecasts by json object.
        /// </summary>
        /// <param name="forecastInfo">forecast info</param>
        /// <returns>A list of forecast</returns>
        internal static List<WeatherForecast> CreateForecasts(JsonArray forecastInfo)
        {
            var forecasts = new List<WeatherForecast>();
            if (forecastInfo == null)
                return forecasts;
            
            foreach (var value in forecastInfo)
            {
                // fc and fd lose every '?', so a "?" temperature becomes "" and the
                // WeatherForecast getters return "" instead of parsing it. fi holds sunrise and
                // sunset joined by Separated: "06:30|18:10" gives SunriseTime "06:30" and
                // SunsetTime "18:10"; with no '|' the [1] index throws IndexOutOfRangeException
                // and the whole CreateWeather call fails.
                forecasts.Add(new WeatherForecast
                               {
                                   DaytimeWeatherPhenomenonNumber = value["fa"],
                                   NightWeatherPhenomenonNumber = value["fb"],
                                   DaytimeTemperature = ((string)value["fc"]).Replace("?",""),
                                   NightTemperature = ((string)value["fd"]).Replace("?", ""),
                                   DaytimeWindDirectionNumber = value["fe"],
                                   NightWindDirectionNumber = value["ff"],
                                   DaytimeWindPowerNumber = value["fg"],
                                   NightWindPowerNumber = value["fh"],
                                   SunriseTime = ((string)value["fi"]).Split(Separated)[0],
                                   SunsetTime = ((string)value["fi"]).Split(Separated)[1],
                               });
            }

            return forecasts;
        }

        /// <summary>
        /// Create a city information by json object.
        /// </summary>
        /// <param name="cityInfo">city information</param>
        /// <returns>A instance of WeatherCity</returns>
        internal static WeatherCity CreateCity(JsonObject cityInfo)
        {
            // Unlike the list builders, a null or empty object yields null, so callers must check
            // City before use.
            if (cityInfo == null || cityInfo.Count <= 0)
                return null;
            // c2 and c3 fill the area names while c4 and c5 fill the city names, so the key order
            // differs from the property order in WeatherCity.
            return new WeatherCity
                           {
                               Id = cityInfo["c1"],
                               AreaEnName = cityInfo["c2"],
                               AreaCnName = cityInfo["c3"],
                               EnName = cityInfo["c4"],
                               CnName = cityInfo["c5"],
                               ProvinceEnName = cityInfo["c6"],
                               ProvinceCnName = cityInfo["c7"],
                               CountryEnName = cityInfo["c8"],
                               CountryCnName = cityInfo["c9"],
                               Level = cityInfo["c10"],
                               AreaCode = cityInfo["c11"],
                               Zip = cityInfo["c12"],
                               Longitude = cityInfo["c13"],
                               Latitude = cityInfo["c14"],
                               Altitude = cityInfo["c15"]
                           };
        }

        /// <summary>
        /// Create a live information by json object.
        /// </summary>
        /// <param name="liveInfo">live information</param>
        /// <returns>A instance of WeatherLive</returns>
        internal static WeatherLive CreateLive(JsonObject liveInfo)
        {
            // Same null-or-empty rule as CreateCity, so Live can be null.
            if (liveInfo == null || liveInfo.Count <= 0)
                return null;

            // Each of l1 to l6 is a pipe-joined series turned into an array, with every '?'
            // swapped first: temperatures get "" (shown blank after conversion), humidity "50",
            // wind and precipitation "0", phenomenon "00". For example l2 "60|?|55" becomes
            // ["60","50","55"]; Replace runs before Split so each substitute lands in its own
            // element.
            return new WeatherLive
                       {
                           Temperatures = ((string)liveInfo["l1"]).Replace("?","").Split(Separated),
                           Humidities = ((string)liveInfo["l2"]).Replace("?","50").Split(Separated),
                           WindPowers = ((string)liveInfo["l3"]).Replace("?", "0").Split(Separated),
                           WindDirections = ((string)liveInfo["l4"]).Replace("?", "0").Split(Separated),
                           WeatherPhenomenonNumbers = ((string)liveInfo["l5"]).Replace("?", "00").Split(Separated),
                           Precipitations = ((string)liveInfo["l6"]).Replace("?", "0").Split(Separated),
                           ReleaseTime = liveInfo["l7"]
                       };
        }

        /// <summary>
        /// Create a list of indexes by json object.
        /// </summary>
        /// <param name="indexInfo">index information</param>
        /// <returns>A list of WeatherIndex</returns>
        internal static List<WeatherIndex> CreateIndexs(JsonArray indexInfo)
        {
            var indexs = new List<WeatherIndex>();
            if (indexInfo == null)
                return indexs;

            // i1 to i7 are read without a presence check, while i8 and i9 become "" when the key
            // is absent or its value is null.
            foreach (var value in indexInfo)
            {
                indexs.Add(new WeatherIndex
                               {
                                   Abbreviation = value["i1"],
                                   Name = value["i2"],
                                   BrandName = value["i3"],
                                   LevelForToday = value["i4"],
                                   DescriptionForToday = value["i5"],
                                   LevelForTomorrow = value["i6"],
                                   DescriptionForTomorrow = value["i7"],
                                   LevelForAcquired = !value.ContainsKey("i8") || value["i8"] == null ? "" : (string)value["i8"],
                                   DescriptionForAcquired = !value.ContainsKey("i9") || value["i9"] == null ? "" : (string)value["i9"]
                               });
            }

            return indexs;
        }

        /// <summary>
        /// Create a list of warning by json object.
        /// </summary>
        /// <param name="warningInfo">warning information</param>
        /// <returns>A list of WeatherWarning</returns>
        internal static List<WeatherWarning> CreateWarning(JsonArray warningInfo)
        {
            var warnings = new List<WeatherWarning>();
            if (warningInfo == null)
                return warnings;

            foreach (var value in warningInfo)
            {
                // Identity is assigned first but comes from w10; key order does not follow
                // property order. EarlyName and EarlyPicNum are not set here and stay null.
                warnings.Add(new WeatherWarning
                                 {
                                     Identity = value["w10"],
                                     Province = value["w1"],
                                     City = value["w2"],
                                     County = value["w3"],
                                     TypeIcon = value["w4"],
                                     TypeName = value["w5"],
                                     LevelIcon = value["w6"],
                                     LevelName = value["w7"],
                                     ReleaseTime = value["w8"],
                                     ReleaseContent = value["w9"],
                                 });
            }

            return warnings;
        }
    }
}
