/*
 * Turns a weather response for a city id into a Weather model. CreateWeather awaits the fetch,
 * then hands each JSON section to its own builder, which maps short keys onto model properties.
 * Array sections become lists, which are empty when the section is null; the city and live
 * sections become null when missing or empty. Temperature gaps marked with '?' are stripped to
 * empty strings, then filled from neighbouring values by FilterLiveData and FilterForecastData.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Json;
using System.Threading.Tasks;

namespace Weather.Mobile.Tiles.Models
{
    public class WeatherFactory
    {
        /// <summary>
        /// Separator for multi-value fields: live readings and the sunrise/sunset pair are split on
        /// it.
        /// </summary>
        const char Separated = '|';

        /// <summary>
        /// 获取包括当前天气情况和预报的天气信息
        /// </summary>
        /// <param name="cityId"></param>
        /// <returns></returns>
        public static async Task<Weather> CreateWeather(string cityId)
        {
            // Each section below is read from the fetched result and passed to a builder that
            // accepts a null section.
            RalneLio.Weather weather = await new RalneLio.WeatherAsyncTask().GetWeatherData(cityId);
            JsonArray timeInfo = weather.timeInfo;
            JsonArray forecastInfo = weather.weatherForecastInfo;
            JsonObject cityInfo = weather.cityInfo;
            JsonObject liveInfo = weather.weatherFactInfo;
            JsonArray indexInfo = weather.indexInfo;
            JsonArray warningInfo = weather.warningInfo;
            return new Weather
            {
                Times = CreateTimes(timeInfo),
                Forecasts = CreateForecasts(forecastInfo),
                City = CreateCity(cityInfo),
                Live = CreateLive(liveInfo),
                Indexs = CreateIndexs(indexInfo),
                Warnings = CreateWarning(warningInfo)
            };
        }

        /// <summary>
        /// Returns the array unchanged when no slot is empty; otherwise builds an index-to-value
        /// dictionary so each empty slot can look forward for the next non-empty value, or back one
        /// slot when it is the last.
        /// </summary>
        static string[] FilterLiveData(string[] temperatures)
        {
            if (!temperatures.Any(string.IsNullOrEmpty))
            {
                return temperatures;
            }
            // index is captured by the lambda; after ToDictionary it equals the array length, so
            // index - 1 marks the last slot below.
            int index = 0;
            var tDict = temperatures.Select(t => new { index = index++, t = t }).ToDictionary(c => c.index, c => c.t);
            // Example: ["", "5", "", "8"] becomes ["5", "5", "8", "8"]. If no non-empty value
            // follows, FirstOrDefault yields key 0. Fills read the original values, so a last slot
            // after an empty one stays empty, and a lone empty slot reads itself.
            var items = tDict.Select(c => string.IsNullOrEmpty(c.Value) ? tDict[c.Key != index - 1 ? tDict.FirstOrDefault(t => t.Key > c.Key && !string.IsNullOrEmpty(t.Value)).Key : Math.Max(c.Key - 1, 0)] : c.Value);
            return items.ToArray();
        }

        /// <summary>
        /// Fills empty forecast temperatures in place on the same WeatherForecast objects, using
        /// the look-ahead rule of FilterLiveData. The emptiness checks go through the converting
        /// getters, while fills copy the raw backing fields, so stored values stay unconverted
        /// until read.
        /// </summary>
        static List<WeatherForecast> FilterForecastData(List<WeatherForecast> forecasts)
        {
            if (!forecasts.Any(c => string.IsNullOrEmpty(c.DaytimeTemperature) || string.IsNullOrEmpty(c.NightTemperature)))
            {
                return forecasts;
            }
            int index = 0;
            var fDict = forecasts.Select(c => new { index = index++, f = c }).ToDictionary(c => c.index, c => c.f);
            // Select is lazy, so the fills run during ToList, entry by entry; a field already
            // filled on an earlier entry is visible to later reads of it.
            var items = fDict.Select(c =>
                {
                    // Daytime gaps in keys 0 and 1 are left as they are. Example: daytime values
                    // ["1","2","",""]: key 2 finds no later value, so FirstOrDefault gives key 0
                    // and it becomes "1"; key 3 is last and copies key 2's field, which holds "1"
                    // once key 2 is filled.
                    if (c.Key > 1 && string.IsNullOrEmpty(c.Value.DaytimeTemperature))
                    {
                        c.Value.DaytimeTemperature = fDict[c.Key != index - 1 ? fDict.FirstOrDefault(f => f.Key > c.Key && !string.IsNullOrEmpty(f.Value.DaytimeTemperature)).Key : c.Key - 1]._daytimeTemperature;
                    }

                    if (string.IsNullOrEmpty(c.Value.NightTemperature))
                    {
                        // Night gaps are filled for every entry, including the first two; a lone
                        // entry reads itself.
                        c.Value.NightTemperature = fDict[c.Key != index - 1 ? fDict.FirstOrDefault(f => f.Key > c.Key && !string.IsNullOrEmpty(f.Value.NightTemperature)).Key : Math.Max(c.Key - 1, 0)]._nightTemperature;
                    }

                    return c.Value;
                });
            return items.ToList();
        }

        internal static List<WeatherTime> CreateTimes(JsonArray timeInfo)
        {
            List<WeatherTime> Times = new List<WeatherTime>();

            if (timeInfo == null)
            {
                return Times;
            }

            // SolarCalendar gets dashes after the fourth and sixth original characters, since the
            // second Insert counts the first dash: "abcdefgh" becomes "abcd-ef-gh". Week has 天
            // replaced by 日.
            foreach (JsonValue item in timeInfo)
            {
                Times.Add(new WeatherTime
                {
                    SolarCalendar = ((String)item["t1"]).Insert(4, "-").Insert(7, "-"),
                    LunarCalendar = (String)item["t2"],
                    AlmanacInfo = (String)item["t3"],
                    Week = ((String)item["t4"]).Replace("天", "日"),
                    Timezone = (String)item["t5"],
                    SolarTerms = (String)item["t6"],
                    Festival = (String)item["t7"],
                    LunarStatement = (String)item["t8"],
                    LunarDay = (String)item["t9"],
                    Zodiac = (String)item["t10"],
                    AlmanacTaboo = (String)item["t11"],
                    Constellation = (String)item["t12"],
                    CarLimitNum = (String)item["t13"],
                });
            }

            return Times;
        }

        /// <summary>
        /// Builds forecasts in array order; a null array returns an empty list before any
        /// filtering.
        /// </summary>
        internal static List<WeatherForecast> CreateForecasts(JsonArray forecastInfo)
        {
            List<WeatherForecast> forecasts = new List<WeatherForecast>();

            if (forecastInfo == null)
            {
                return forecasts;
            }

            foreach (JsonValue item in forecastInfo)
            {
                // Temperature '?' markers are removed rather than replaced, leaving empty strings
                // that FilterForecastData then fills. The fi value is split on the separator: part
                // 0 is sunrise, part 1 sunset.
                forecasts.Add(new WeatherForecast
                {
                    DaytimeWeatherPhenomenonNumber = (String)item["fa"],
                    NightWeatherPhenomenonNumber = (String)item["fb"],
                    DaytimeTemperature = ((String)item["fc"]).Replace("?", ""),
                    NightTemperature = ((String)item["fd"]).Replace("?", ""),
                    DaytimeWindDirectionNumber = (String)item["fe"],
                    NightWindDirectionNumber = (String)item["ff"],
                    DaytimeWindPowerNumber = (String)item["fg"],
                    NightWindPowerNumber = (String)item["fh"],
                    SunriseTime = ((String)item["fi"]).Split(Separated)[0],
                    SunsetTime = ((String)item["fi"]).Split(Separated)[1],
                });
            }

            // The returned list holds the same objects, filled in place when any temperature was
            // empty.
            return FilterForecastData(forecasts);
        }

        /// <summary>
        /// Returns null, not an empty object, when the section is null or has no keys.
        /// </summary>
        internal static WeatherCity CreateCity(JsonObject cityInfo)
        {
            if (cityInfo == null || cityInfo.Count <= 0)
            {
                return null;
            }

            return new WeatherCity
            {
                Id = (String)cityInfo["c1"],
                AreaEnName = (String)cityInfo["c2"],
                AreaCnName = (String)cityInfo["c3"],
                EnName = (String)cityInfo["c4"],
                CnName = (String)cityInfo["c5"],
                ProvinceEnName = (String)cityInfo["c6"],
                ProvinceCnName = (String)cityInfo["c7"],
                CountryEnName = (String)cityInfo["c8"],
                CountryCnName = (String)cityInfo["c9"],
                Level = (String)cityInfo["c10"],
                AreaCode = (String)cityInfo["c11"],
                Zip = (String)cityInfo["c12"],
                Longitude = (String)cityInfo["c13"],
                Latitude = (String)cityInfo["c14"],
                Altitude = (String)cityInfo["c15"],
            };
        }

        internal static WeatherLive CreateLive(JsonObject liveInfo)
        {
            if (liveInfo == null || liveInfo.Count <= 0)
            {
                return null;
            }

            // Only temperatures have '?' stripped to empty and gap-filled; the other readings
            // replace '?' with a fixed string before splitting on the separator.
            return new WeatherLive
            {
                Temperatures = FilterLiveData(((String)liveInfo["l1"]).Replace("?", "").Split(Separated)),
                Humidities = ((String)liveInfo["l2"]).Replace("?", "50").Split(Separated),
                WindPowers = ((String)liveInfo["l3"]).Replace("?", "0").Split(Separated),
                WindDirections = ((String)liveInfo["l4"]).Replace("?", "0").Split(Separated),
                WeatherPhenomenonNumbers = ((String)liveInfo["l5"]).Replace("?", "00").Split(Separated),
                Precipitations = ((String)liveInfo["l6"]).Replace("?", "0").Split(Separated),
                ReleaseTime = (String)liveInfo["l7"],
            };
        }

        internal static List<WeatherIndex> CreateIndexs(JsonArray indexInfo)
        {
            List<WeatherIndex> Indexs = new List<WeatherIndex>();

            if (indexInfo == null)
            {
                return Indexs;
            }

            foreach (JsonValue item in indexInfo)
            {
                // i8 and i9 may be absent or null, and both cases give an empty string; the other
                // keys are read directly.
                Indexs.Add(new WeatherIndex
                {
                    Abbreviation = (String)item["i1"],
                    Name = (String)item["i2"],
                    BrandName = (String)item["i3"],
                    LevelForToday = (String)item["i4"],
                    DescriptionForToday = (String)item["i5"],
                    LevelForTomorrow = (String)item["i6"],
                    DescriptionForTomorrow = (String)item["i7"],
                    LevelForAcquired = !item.ContainsKey("i8") || item["i8"] == null ? "" : (string)item["i8"],
                    DescriptionForAcquired = !item.ContainsKey("i9") || item["i9"] == null ? "" : (string)item["i9"],
                });
            }

            return Indexs;
        }

        internal static List<WeatherWarning> CreateWarning(JsonArray warningInfo)
        {
            List<WeatherWarning> Warnings = new List<WeatherWarning>();

            if (warningInfo == null)
            {
                return Warnings;
            }

            foreach (JsonValue item in warningInfo)
            {
                // Identity comes from w10, and keys w1 to w9 map in order; EarlyName and
                // EarlyPicNum are not assigned here.
                Warnings.Add(new WeatherWarning
                {
                    Identity = (String)item["w10"],
                    Province = (String)item["w1"],
                    City = (String)item["w2"],
                    County = (String)item["w3"],
                    TypeIcon = (String)item["w4"],
                    TypeName = (String)item["w5"],
                    LevelIcon = (String)item["w6"],
                    LevelName = (String)item["w7"],
                    ReleaseTime = (String)item["w8"],
                    ReleaseContent = (String)item["w9"],
                });
            }

            return Warnings;
        }
    }
}
