/*
 * Fetches a city's weather record asynchronously and maps each of its six JSON sections into model
 * objects, which are gathered into one Weather instance. CreateWeather awaits the fetch, then
 * calls one Create method per section; these methods are independent and share only the '|'
 * separator constant. Array sections yield empty lists when absent, while the city and live
 * sections yield null when absent or empty. Forecast and live temperatures first have '?'
 * placeholders stripped to blanks, then pass through filter steps that fill those blanks from
 * neighbouring readings.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Json;
using RalneLio;
using System.Threading.Tasks;
using System.Runtime.Serialization.Json;

namespace Weather.Mobile.Models
{
    public class WeatherFactory
    {
        /// <summary>
        /// Separator between several values packed into one string field, such as the sunrise and
        /// sunset pair or the live reading series.
        /// </summary>
        private const char Separated = '|';

        /// <summary>
        /// Only the fetch is awaited; all mapping after it runs synchronously on the returned
        /// sections. The result's lists are never null, but City and Live can be null.
        /// </summary>
        public static async Task<Weather> CreateWeather(string cityId)
        {
            RalneLio.Weather weather = await new WeatherAsyncTask().GetWeatherData(cityId, Language.ZH_CN);

            Weather w = new Weather();
            w.Times = CreateTimes(weather.timeInfo);
            w.Forecasts = CreateForecasts(weather.weatherForecastInfo);
            w.City = CreateCity(weather.cityInfo);
            w.Live = CreateLive(weather.weatherFactInfo);
            w.Indexs = CreateIndexs(weather.indexInfo);
            w.Warnings = CreateWarning(weather.warningInfo);

            return w;
        }

        /// <summary>
        /// Fills each blank entry of a temperature series from another entry of the original input.
        /// A blank entry before the end takes the first non-blank value after it, and a blank last
        /// entry takes the entry just before it. Values are read from the unmodified dictionary, so
        /// a filled value never feeds another fill. Example: ["", "12", "", "15", ""] becomes
        /// ["12", "12", "15", "15", "15"]. A lone blank entry keeps its own blank value.
        /// </summary>
        private static string[] FilterLiveData(string[] temperatures)
        {
            // 对温度为空的数据进行处理
            if (temperatures.Any(string.IsNullOrEmpty))
            {
                int index = 0;
                // ToDictionary forces the Select to run, so after this statement index equals the
                // element count and index - 1 is the last key.
                Dictionary<int, string> tDict = temperatures.Select(c => new { index = index++, t = c })
                                                            .ToDictionary(c => c.index, c => c.t);
                var newData =  from temperature in tDict
                               select string.IsNullOrEmpty(temperature.Value)
                                   ? tDict[
                                       temperature.Key != index - 1
                                           ? tDict.FirstOrDefault(t => t.Key > temperature.Key && !string.IsNullOrEmpty(t.Value)).Key
                                           : Math.Max(temperature.Key - 1, 0)]
                                   : temperature.Value;
                return newData.ToArray();
            }
            else
            {
                return temperatures;
            }
        }

        /// <summary>
        /// Uses the same fill rule as FilterLiveData, applied separately to daytime and night
        /// temperatures. It writes into the WeatherForecast objects themselves, so the caller's
        /// instances are changed and then returned. The Key &gt; 1 test means the daytime values of
        /// the first two entries are never filled, while night values are filled at any position.
        /// Emptiness is tested through the properties, whose getters return "" for a null or empty
        /// stored value.
        /// </summary>
        private static List<WeatherForecast> FilterForecastData(List<WeatherForecast> forecasts)
        {
            if (forecasts.Any(c => string.IsNullOrEmpty(c.DaytimeTemperature) || string.IsNullOrEmpty(c.NightTemperature)))
            {
                int index = 0;
                Dictionary<int, WeatherForecast> fDict = forecasts.Select(c => new { index = index++, f = c })
                                                                  .ToDictionary(c => c.index, c => c.f);
                foreach (var f in fDict)
                {
                    if (f.Key > 1 && string.IsNullOrEmpty(f.Value.DaytimeTemperature))
                    {
                        f.Value.DaytimeTemperature = fDict[f.Key != index - 1
                                               ? fDict.FirstOrDefault(t => t.Key > f.Key && !string.IsNullOrEmpty(t.Value.DaytimeTemperature)).Key
                                               : f.Key - 1]._daytimeTemperature;
                    }
                    if (string.IsNullOrEmpty(f.Value.NightTemperature))
                    {
                        f.Value.NightTemperature = fDict[f.Key != index - 1
                                               ? fDict.FirstOrDefault(t => t.Key > f.Key && !string.IsNullOrEmpty(t.Value.NightTemperature)).Key
                                               : Math.Max(f.Key - 1, 0)]._nightTemperature;
                    }
                }
                var newForecasts = from f in fDict
                              select f.Value;
                return newForecasts.ToList();
            }
            else
            {
                return forecasts;
            }
        }

        /// <summary>
        /// Returns an empty list for a null array. Otherwise t1 gets hyphens after its fourth and
        /// sixth characters, so ABCDEFGH becomes ABCD-EF-GH; the second Insert uses position 7
        /// because the first hyphen has already shifted the text by one. In t4, 天 is replaced with
        /// 日.
        /// </summary>
        internal static List<WeatherTime> CreateTimes(JsonArray timeInfo)
        {
            List<WeatherTime> times = new List<WeatherTime>();

            if (timeInfo == null) return times;

            foreach (JsonValue jsonValue in timeInfo)
            {
                times.Add(new WeatherTime
                {
                    SolarCalendar = ((string)jsonValue["t1"]).Insert(4, "-").Insert(7, "-"),
                    LunarCalendar = jsonValue["t2"],
                    AlmanacInfo = jsonValue["t3"],
                    Week = ((string)jsonValue["t4"]).Replace("天", "日"),
                    Timezone = jsonValue["t5"],
                    SolarTerms = jsonValue["t6"],
                    Festival = jsonValue["t7"],
                    LunarStatement = jsonValue["t8"],
                    LunarDay = jsonValue["t9"],
                    Zodiac = jsonValue["t10"],
                    AlmanacTaboo = jsonValue["t11"],
                    Constellation = jsonValue["t12"],
                    CarLimitNum = jsonValue["t13"]
                });
            }
            return times;
        }

        /// <summary>
        /// Strips '?' from the two temperature fields so they become blank, and FilterForecastData
        /// then fills those blanks. The fi field must contain the '|' separator: its first segment
        /// becomes the sunrise time and its second segment the sunset time.
        /// </summary>
        internal static List<WeatherForecast> CreateForecasts(JsonArray forecastInfo)
        {
            List<WeatherForecast> forecasts = new List<WeatherForecast>();

            if (forecastInfo == null) return forecasts;

            foreach (JsonValue jsonValue in forecastInfo)
            {
                forecasts.Add(new WeatherForecast
                {
                    DaytimeWeatherPhenomenonNumber = (string)jsonValue["fa"],
                    NightWeatherPhenomenonNumber = (string)jsonValue["fb"],
                    DaytimeTemperature = ((string)jsonValue["fc"]).Replace("?", ""),
                    NightTemperature = ((string)jsonValue["fd"]).Replace("?", ""),
                    DaytimeWindDirectionNumber = (string)jsonValue["fe"],
                    NightWindDirectionNumber = (string)jsonValue["ff"],
                    DaytimeWindPowerNumber = (string)jsonValue["fg"],
                    NightWindPowerNumber = (string)jsonValue["fh"],
                    SunriseTime = ((string)jsonValue["fi"]).Split(Separated)[0],
                    SunsetTime = ((string)jsonValue["fi"]).Split(Separated)[1]
                });
            }

            return FilterForecastData(forecasts);
        }

        /// <summary>
        /// Returns null, not an empty object, when the section is absent or has no members.
        /// </summary>
        internal static WeatherCity CreateCity(JsonObject cityInfo)
        {
            if (cityInfo == null || cityInfo.Count <= 0) return null;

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
        /// Returns null for an absent or empty live section. Fields l1 to l6 are '|'-separated
        /// series that are split into parallel arrays. Before splitting, '?' placeholders are
        /// replaced: with a blank for temperatures, which FilterLiveData later fills, and with
        /// fixed strings elsewhere, such as 50 for l2 and 00 for l5.
        /// </summary>
        internal static WeatherLive CreateLive(JsonObject liveInfo)
        {
            if (liveInfo == null || liveInfo.Count <= 0)
            {
                return null;
            }
            WeatherLive w = new WeatherLive();
            w.Temperatures = FilterLiveData(((string)liveInfo["l1"]).Replace("?", "").Split(Separated));
            w.Humidities = ((string) liveInfo["l2"]).Replace("?", "50").Split(Separated);
            w.WindPowers = ((string)liveInfo["l3"]).Replace("?", "0").Split(Separated);
            w.WindDirections = ((string)liveInfo["l4"]).Replace("?", "0").Split(Separated);
            w.WeatherPhenomenonNumbers = ((string)liveInfo["l5"]).Replace("?", "00").Split(Separated);
            w.Precipitations = ((string)liveInfo["l6"]).Replace("?", "0").Split(Separated);
            w.ReleaseTime = liveInfo["l7"];

            return w;
        }

        /// <summary>
        /// Only i8 and i9 may be missing or null; either becomes "", so those two properties always
        /// hold a string after this step.
        /// </summary>
        internal static List<WeatherIndex> CreateIndexs(JsonArray indexInfo)
        {
            List<WeatherIndex> indexs = new List<WeatherIndex>();

            if (indexInfo == null) return indexs;

            foreach (JsonValue jsonValue in indexInfo)
            {
                indexs.Add(new WeatherIndex
                {
                    Abbreviation = jsonValue["i1"],
                    Name = jsonValue["i2"],
                    BrandName = jsonValue["i3"],
                    LevelForToday = jsonValue["i4"],
                    DescriptionForToday = jsonValue["i5"],
                    LevelForTomorrow = jsonValue["i6"],
                    DescriptionForTomorrow = jsonValue["i7"],
                    LevelForAcquired = !jsonValue.ContainsKey("i8") || (object)jsonValue["i8"] == null ? "" : (string)jsonValue["i8"],
                    DescriptionForAcquired = !jsonValue.ContainsKey("i9") || (object)jsonValue["i9"] == null? "" : (string)jsonValue["i9"]
                });
            }

            return indexs;
        }

        /// <summary>
        /// The identity comes from w10, while w1 to w9 fill location, type, level, time and content
        /// in order.
        /// </summary>
        internal static List<WeatherWarning> CreateWarning(JsonArray warningInfo)
        {
            List<WeatherWarning> warnings = new List<WeatherWarning>();

            if (warningInfo == null) return warnings;

            foreach (JsonValue jsonValue in warningInfo)
            {
                warnings.Add(new WeatherWarning
                {
                    Identity = jsonValue["w10"],
                    Province = jsonValue["w1"],
                    City = jsonValue["w2"],
                    County = jsonValue["w3"],
                    TypeIcon = jsonValue["w4"],
                    TypeName = jsonValue["w5"],
                    LevelIcon = jsonValue["w6"],
                    LevelName = jsonValue["w7"],
                    ReleaseTime = jsonValue["w8"],
                    ReleaseContent = jsonValue["w9"]
                });
            }
            return warnings;
        }
    }
}
