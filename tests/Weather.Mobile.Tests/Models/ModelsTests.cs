/*
 * Checks the models without a network: the city table, the temperature unit setting and its
 * conversion, the JSON cache file, and WeatherFactory's per-section mappings, reached by
 * reflection. Section builds each sample by filling every key the sample leaves out with an empty
 * string, so a mapping sees a complete section in which only the sample's '?' gaps remain. The
 * constructor and Dispose both remove the unit setting and the cache file, so each test starts in
 * Celsius with no file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Json;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading.Tasks;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.LocalStorage;
using Xunit;

namespace Weather.Mobile.Models.Tests
{
    // The agent's namespace Weather.Mobile.Task would hide the task type here.
    using Task = System.Threading.Tasks.Task;

    public class ModelsTests : IDisposable
    {
        /// <summary>
        /// IsolatedStorageSettings is process-wide, so cleanup goes through this shared instance.
        /// </summary>
        readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public ModelsTests()
        {
            // Clearing first also removes what an earlier failed test or run left behind.
            Dispose();
        }

        public void Dispose()
        {
            settings.Remove("TemperatureUnitSetting");
            FileStorage.DeleteFile("Weather", "weather.txt");
        }

        [Fact]
        public void CitiesLoadFromThePackageAndAreFoundByNameAndPinyin()
        {
            Assert.True(City.Cities.Count > 34);
            Assert.Equal("101280101", City.Cities.Single(c => c.AreaName == "广州").Id);
            Assert.Equal("乌鲁木齐", City.Cities.Single(c => c.AreaPinyin.StartsWith("wulu")).AreaName);
            Assert.Equal("新疆", City.Cities.Single(c => c.Spell == "wlmq").ProvinceName);
        }

        [Fact]
        public void SettingsPersistAndConvertTemperatureFollowsTheUnit()
        {
            // With no unit stored, the text passes through unchanged.
            Assert.Equal("25", Settings.ConvertTemperature("25"));
            Settings.TemperatureUnitSetting = "Fahrenheit";
            // The background agent reads the raw key.
            Assert.Equal("Fahrenheit", settings["TemperatureUnitSetting"]);
            // 25 × 9 / 5 + 32 = 77; -3 gives 26.6, which rounds to 27; null gives an empty string.
            Assert.Equal("77", Settings.ConvertTemperature("25"));
            Assert.Equal("27", Settings.ConvertTemperature("-3"));
            Assert.Equal("", Settings.ConvertTemperature(null));
            Assert.Equal("°F", Settings.TemperatureUnitText);
        }

        [Fact]
        public async Task CacheFileRoundTripsAndBadTextGivesNull()
        {
            var news = new NewsCollections { Newses = new List<News> { new News { Id = "1", Title = "暴雨" } }, PageCount = "3" };
            FileStorage.Save("Weather", "weather.txt", await JsonSerializationHelper.Serialize(news));
            Assert.True(FileStorage.FileExists("Weather", "weather.txt"));
            var read = await JsonSerializationHelper.Deserialize<NewsCollections>(new MemoryStream(Encoding.UTF8.GetBytes(FileStorage.Read("Weather", "weather.txt"))));
            Assert.Equal("暴雨", read.Newses[0].Title);
            Assert.Null(await JsonSerializationHelper.Deserialize<NewsCollections>(new MemoryStream(Encoding.UTF8.GetBytes("{\"Newses\":"))));
        }

        /// <summary>
        /// The sections of a weather document as the (licensed) service would send them, with its
        /// '?' gaps; keys a section leaves out are sent empty.
        /// </summary>
        static JsonValue Section(string json, IEnumerable<string> keys)
        {
            var section = JsonValue.Parse(json);
            // A single object is handled as a one-item array, so both shapes are filled the same
            // way.
            foreach (JsonObject item in section is JsonArray ? ((JsonArray)section).Cast<JsonObject>() : new[] { (JsonObject)section })
            {
                // Keys already present keep their value, even a null one, as i8 does in Indexes.
                foreach (var key in keys.Where(k => !item.ContainsKey(k)))
                {
                    item[key] = "";
                }
            }
            return section;
        }

        static IEnumerable<string> Keys(string prefix, int count)
        {
            // Keys("t", 3) yields t1, t2 and t3.
            return Enumerable.Range(1, count).Select(i => prefix + i);
        }

        static readonly JsonValue Times = Section(@"[{""t1"":""20140701"",""t4"":""星期天""}]", Keys("t", 13));
        static readonly JsonValue CityInfo = Section(@"{""c1"":""101010100"",""c3"":""北京""}", Keys("c", 15));
        static readonly JsonValue Live = Section(@"{""l1"":""?|21|?|24|?"",""l2"":""?|60"",""l3"":""1|?"",""l4"":""2|3"",""l5"":""?|01"",""l6"":""0|?"",""l7"":""08:00""}", Keys("l", 7));
        /// <summary>
        /// Four days whose daytime (fc) and night (fd) values alternate with '?' gaps; fi holds two
        /// times, the second of which is read as the sunset.
        /// </summary>
        static readonly JsonValue Forecasts = Section(@"[{""fc"":""?"",""fd"":""20"",""fi"":""04:50|19:46""}, {""fc"":""30"",""fd"":""?"",""fi"":""04:51|19:46""},
            {""fc"":""?"",""fd"":""21"",""fi"":""04:51|19:45""}, {""fc"":""10"",""fd"":""?"",""fi"":""04:52|19:45""}]", "abcdefgh".Select(c => "f" + c));
        static readonly JsonValue Indexes = Section(@"[{""i2"":""穿衣指数"",""i8"":null}]", Keys("i", 7));
        static readonly JsonValue Warnings = Section(@"[{""w1"":""北京"",""w10"":""201407010800""}]", Keys("w", 10));

        /// <summary>
        /// Runs one of WeatherFactory's section mappings, as CreateWeather does after the fetch.
        /// </summary>
        static T Map<T>(string create, JsonValue section)
        {
            // The mapping is looked up by name among WeatherFactory's non-public static methods;
            // if the name is not found, GetMethod returns null and the call throws.
            return (T)typeof(WeatherFactory).GetMethod(create, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, new object[] { section });
        }

        [Fact]
        public void WeatherDocumentIsMappedWithItsGapsFilled()
        {
            var time = Map<List<WeatherTime>>("CreateTimes", Times).Single();
            // 20140701 becomes 2014-07-01, and 星期天 is shown as 星期日.
            Assert.Equal("2014-07-01", time.SolarCalendar);
            Assert.Equal("星期日", time.Week);
            Assert.Equal("北京", Map<WeatherCity>("CreateCity", CityInfo).AreaCnName);

            var live = Map<WeatherLive>("CreateLive", Live);
            // Gaps in ?|21|?|24|? take the next known value where one follows and the previous one
            // otherwise, giving 21, 21, 24, 24, 24; ?|60 gives 50, 60.
            Assert.Equal(new[] { "21", "21", "24", "24", "24" }, live.Temperatures);
            Assert.Equal(new[] { "50", "60" }, live.Humidities);
            // A section whose only value is ? gives a single empty temperature.
            Assert.Equal(new[] { "" }, Map<WeatherLive>("CreateLive", Section(@"{""l1"":""?""}", Keys("l", 7))).Temperatures);
            // ?|01 gives 00, 01.
            Assert.Equal(new[] { "00", "01" }, live.WeatherPhenomenonNumbers);

            var forecasts = Map<List<WeatherForecast>>("CreateForecasts", Forecasts);
            // Daytime ?,30,?,10 gives "", 30, 10, 10: the first day's gap stays empty while the
            // third day takes the next value; in night 20,?,21,? both gaps become 21.
            Assert.Equal(new[] { "", "30", "10", "10" }, forecasts.Select(f => f.DaytimeTemperature));
            Assert.Equal(new[] { "20", "21", "21", "21" }, forecasts.Select(f => f.NightTemperature));
            Assert.Equal("19:46", forecasts[0].SunsetTime);
            var lone = Section(@"[{""fc"":""30"",""fd"":""?"",""fi"":""04:50|19:46""}]", "abcdefgh".Select(c => "f" + c));
            // A single day has no other value to fill its night gap from, so the gap stays empty.
            Assert.Equal("", Map<List<WeatherForecast>>("CreateForecasts", lone).Single().NightTemperature);

            var index = Map<List<WeatherIndex>>("CreateIndexs", Indexes).Single();
            // Both acquired fields come out as empty strings, not null.
            Assert.Equal(new[] { "", "" }, new[] { index.LevelForAcquired, index.DescriptionForAcquired });
            // The warning's Identity is its w10 value.
            Assert.Equal("201407010800", Map<List<WeatherWarning>>("CreateWarning", Warnings).Single().Identity);
        }

        [Fact]
        public void FilledGapsAreConvertedOnlyOnReadInFahrenheit()
        {
            Settings.TemperatureUnitSetting = "Fahrenheit";
            // Mapping runs with Fahrenheit set, yet the stored fields stay in Celsius.
            var forecasts = Map<List<WeatherForecast>>("CreateForecasts", Forecasts);
            // 30 reads as 86 and the filled 10 as 50, while the empty gap stays empty;
            // _daytimeTemperature still holds 10, so conversion happens only when the property is
            // read.
            Assert.Equal(new[] { "", "86", "50", "50" }, forecasts.Select(f => f.DaytimeTemperature));
            Assert.Equal("10", forecasts[2]._daytimeTemperature);
            // Night 20 reads as 68, and 21 reads as 69.8 rounded to 70.
            Assert.Equal(new[] { "68", "70", "70", "70" }, forecasts.Select(f => f.NightTemperature));
        }
    }
}
