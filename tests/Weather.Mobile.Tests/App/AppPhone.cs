using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using Microsoft.Phone.Scheduler;
using PhoneHost;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Chart;
using Weather.Mobile.ViewModels.ViewModel.Media;
using Weather.Mobile.ViewModels.ViewModel.Weather;
using Xunit;

namespace Weather.Mobile.Tests.App
{
    /// <summary>
    /// A fresh phone (empty store and settings, no scheduled agent) running the app in-process,
    /// its requests going to the stand-in server on a free loopback port.
    /// </summary>
    sealed class AppPhone : IDisposable
    {
        public const string Beijing = "101010100", Shanghai = "101020100", Guangzhou = "101280101";
        readonly StringWriter output = new StringWriter();
        /// <summary>
        /// Kept so Dispose can restore it, because the constructor replaces the proxy for the whole
        /// process.
        /// </summary>
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        /// <summary>The stand-in server's data folder (statistics.jsonl: the posted statistics).</summary>
        public readonly string Data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Services.Server server;
        public Phone Phone;

        public AppPhone(string gps = null)
        {
            // Removing the whole store drops files an earlier test left behind, such as the
            // weather cache, so no test sees another's data.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                store.Remove();
            IsolatedStorageSettings.ApplicationSettings.Clear();
            // The app also keeps cities in this static collection, which would otherwise survive
            // from the previous test.
            RequestContext.CityCollection = new Dictionary<string, CityContext>();
            if (ScheduledActionService.Find("PeriodicAgent") != null)
                ScheduledActionService.Remove("PeriodicAgent");
            // Must be set before Start; a null value deletes the variable, so no position carries
            // over from an earlier test.
            Environment.SetEnvironmentVariable("PHONE_GPS", gps);
            // Port 0 leaves the choice of port to the server, and server.Url reflects it; the
            // server keeps its files in Data.
            server = new Services.Server(0, Data);
            WebRequest.DefaultWebProxy = new WebProxy(server.Url);
        }

        /// <summary>The name the app gives itself, as its TileSchedule describes the scheduled task
        /// ("&lt;name&gt;磁贴更新计划"), which is removed again; the tests do not write the product's name.</summary>
        public static string AppName
        {
            get
            {
                // Reading this property starts the agent and then removes it, so it must not be
                // read while a test relies on an agent it scheduled; if the description lacks the
                // suffix, IndexOf gives -1 and Substring throws.
                new Tile.TileSchedule().StartPeriodicAgent();
                var description = ((ScheduledTask)ScheduledActionService.Find("PeriodicAgent")).Description;
                ScheduledActionService.Remove("PeriodicAgent");
                return description.Substring(0, description.IndexOf("磁贴更新计划"));
            }
        }

        /// <summary>Starts the app; answers are the user's replies to message boxes on its first page.</summary>
        public string Start(string answers = "")
        {
            Phone = new Phone(output, new StringReader(answers));
            // The output so far is the failure message, so a failed start shows what the phone
            // printed.
            Assert.True(Phone.Start(typeof(Weather.Mobile.App).Assembly.Location), output.ToString());
            return output.ToString();
        }

        /// <summary>Runs the commands (one a line) and returns what the phone printed meanwhile.</summary>
        public string Run(string commands)
        {
            // Length of the shared output before running, so the returned text leaves out Start's
            // output and earlier runs.
            int mark = output.GetStringBuilder().Length;
            Phone.Run(new StringReader(commands));
            return output.ToString().Substring(mark);
        }

        public void Dispose()
        {
            // Quits only a running phone, so disposing after no Start, or after the app has
            // already quit, only does the clean-up below.
            if (Phone != null && Phone.Running)
                Phone.Execute("quit");
            System.Windows.MessageBox.Ask = null;
            server.Dispose();
            WebRequest.DefaultWebProxy = proxy;
            Environment.SetEnvironmentVariable("PHONE_GPS", null);
            // Deleted only after the server is disposed, because the server writes into this
            // folder.
            Directory.Delete(Data, true);
        }

        /// <summary>
        /// Saves the weather and media of Beijing as the app keeps them in Weather/weather.txt: the
        /// app's view models made from the models a fetch would give.
        /// </summary>
        public static void SaveCache()
        {
            // Eight days from today; the day name indexes the seven-character string by DayOfWeek,
            // so Sunday (0) gives 日 and Monday (1) gives 一.
            var times = Enumerable.Range(0, 8).Select(i => new WeatherTime { SolarCalendar = DateTime.Today.AddDays(i).ToString("yyyy-MM-dd"), Week = "星期" + "日一二三四五六"[(int)DateTime.Today.AddDays(i).DayOfWeek] }).ToList();
            Func<int, Func<int, string>, string[]> hours = (n, f) => Enumerable.Range(0, n).Select(f).ToArray();
            // Hour i has temperature 10 + i / 2 with integer division and humidity 40 + i, so the
            // last hour, 23, has 21 and 63: the values the tests expect on the pages, in the
            // speech and on the tile.
            var w = new Models.Weather
            {
                City = new WeatherCity { Id = Beijing, AreaCnName = "北京" },
                Times = times,
                Live = new WeatherLive { Temperatures = hours(24, i => (10 + i / 2).ToString()), Humidities = hours(24, i => (40 + i).ToString()), WindPowers = hours(24, i => (i % 5).ToString()), WindDirections = hours(24, i => (i % 8).ToString()), WeatherPhenomenonNumbers = hours(24, i => "01"), Precipitations = hours(24, i => (i * 0.5).ToString()), ReleaseTime = "14:00" },
                Forecasts = Enumerable.Range(0, 8).Select(i => new WeatherForecast { DaytimeTemperature = (25 + i).ToString(), NightTemperature = (15 + i).ToString(), DaytimeWeatherPhenomenonNumber = "00", NightWeatherPhenomenonNumber = "01", DaytimeWindDirectionNumber = "1", DaytimeWindPowerNumber = "2" }).ToList(),
                Indexs = new List<WeatherIndex> { new WeatherIndex { Abbreviation = "ct", Name = "穿衣指数", LevelForToday = "炎热", DescriptionForToday = "建议着短衫、短裙等清凉夏季服装。", LevelForTomorrow = "热", LevelForAcquired = "舒适" } }
                    .Concat("uv 紫外线指数,xc 洗车指数,yd 运动指数,gm 感冒指数".Split(',').Select(n => new WeatherIndex { Abbreviation = n.Split(' ')[0], Name = n.Split(' ')[1], LevelForToday = "中等" })).ToList(),
                Warnings = new List<WeatherWarning> { new WeatherWarning { TypeIcon = "02", LevelIcon = "01", TypeName = "暴雨", LevelName = "蓝色预警", ReleaseTime = DateTime.Today.ToString("yyyy-MM-dd 10:00"), ReleaseContent = "北京市气象台发布暴雨蓝色预警信号" } }
            };
            var weather = new WeatherViewModel
            {
                CityNum = Beijing, Weather = w, Live = new LiveViewModel(w.Live, w.City, w.Times, w.Forecasts, w.Indexs), Index = new IndexViewModel(w.Indexs),
                LiveChart = new LiveChartViewModel(w.Live), ForecastChart = new ForecastChartViewModel(w.Forecasts, times[0].SolarCalendar), Warning = new WarningViewModel(w.Warnings)
            };
            // Three frames keyed 12:00, 13:00 and 14:00 point at kind0 to kind2, so cloud0.gif and
            // radar0.gif are the first frames.
            Func<string, MediaPictureViewEntity> frames = kind => new MediaPictureViewEntity { ReleaseTime = "14:00", FilePaths = Enumerable.Range(0, 3).ToDictionary(i => (12 + i) + ":00", i => "http://pic.weather.example/" + kind + i + ".gif") };
            var media = new WeatherMediaViewModel
            {
                CityNum = Beijing, Clouds = frames("cloud"), Radars = frames("radar"), CurrentPageNum = "1", AllPageCount = "2",
                News = new ObservableCollection<News> { new News { Id = "7", Title = "暴雨将至" }, new News { Id = "", Title = "更多" } }
            };
            var city = new CityContext(Beijing) { WeatherDataObject = weather, WeatherMediaDataObject = media };
            // .Result waits for the serializer; the file must exist before Start so the app can
            // load Beijing from it.
            FileStorage.Save("Weather", "weather.txt", JsonSerializationHelper.Serialize(new CityContextCollection { Collection = new List<CityContext> { city } }).Result);
        }
    }
}
