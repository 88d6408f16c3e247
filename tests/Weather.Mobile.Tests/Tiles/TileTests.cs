using System;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Windows;
using System.Windows.Threading;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using RalneLio;
using Weather.Mobile.Tiles.Models;
using Xunit;

namespace Weather.Mobile.Tiles.Tests
{
    public class TileTests : IDisposable
    {
        static readonly string[] Cities = { "101010100", "101020100" };
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
        readonly IsolatedStorageFile store = IsolatedStorageFile.GetUserStoreForApplication();
        readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

        public TileTests()
        {
            if (Application.Current == null)
                new Application();
            Dispose();
            foreach (var city in Cities)
            {
                ShellTile.Create(new Uri(Nav(city), UriKind.Relative), new FlipTileData { BackTitle = "旧", BackContent = "旧" }, true);
                foreach (var face in new[] { "_Medium_Tile.png", "_Wide_Tile.png" })
                    if (store.FileExists("Shared/ShellContent/tiles/" + city + face))
                        store.DeleteFile("Shared/ShellContent/tiles/" + city + face);
            }
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = proxy;
            if (Directory.Exists(data))
                Directory.Delete(data, true);
            foreach (var city in Cities)
                TileHelper.DeleteSecondaryTile(Nav(city));
            foreach (var key in new[] { "AppKey", "expiration", "DefaultCity", "LockScreenCityKey", "TemperatureUnitSetting" })
                settings.Remove(key);
        }

        static string Nav(string city)
        {
            return "/MainPage.xaml?city=" + city;
        }

        static Models.Weather CityWeather(string id, string name)
        {
            return new Models.Weather
            {
                City = new WeatherCity { Id = id, AreaCnName = name },
                Times = new List<WeatherTime> { new WeatherTime { Week = "星期三" } },
                Live = new WeatherLive { Temperatures = new[] { "21", "18", "25" }, Humidities = new[] { "60" }, WindDirections = new[] { "1" }, WindPowers = new[] { "1" }, WeatherPhenomenonNumbers = new[] { "01" } },
                Forecasts = Enumerable.Range(0, 3).Select(i => new WeatherForecast { DaytimeTemperature = (24 + i).ToString(), NightTemperature = (17 + i).ToString(), DaytimeWeatherPhenomenonNumber = "00", DaytimeWindDirectionNumber = "1", DaytimeWindPowerNumber = "1" }).ToList(),
            };
        }

        int[] PngSize(string file)
        {
            var png = new byte[24];
            var end = new byte[8];
            using (var stream = store.OpenFile("Shared/ShellContent/tiles/" + file, FileMode.Open))
            {
                stream.ReadExactly(png, 0, 24);
                stream.Seek(-8, SeekOrigin.End);
                stream.ReadExactly(end, 0, 8);
            }
            Assert.Equal(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, png.Take(8));
            // The file ends with the image's last chunk, IEND: nothing of an earlier file is left.
            Assert.Equal("IEND", System.Text.Encoding.ASCII.GetString(end, 0, 4));
            return new[] { 16, 20 }.Select(i => png[i] << 24 | png[i + 1] << 16 | png[i + 2] << 8 | png[i + 3]).ToArray();
        }

        [Fact]
        public void AgentStopsAtTheLicenceRefusalLeavesTheTilesAndCompletes()
        {
            MetaDataUtil.SetAppKey("key");
            var before = ShellTile.ActiveTiles.Select(t => t.ToString()).ToList();
            var agent = new Task.ScheduledAgent();
            var console = Console.Out;
            var log = new StringWriter();
            using (var server = new Services.Server(0, data))
            {
                WebRequest.DefaultWebProxy = new WebProxy(server.Url);
                Console.SetOut(log);
                Dispatcher.Ui.Post(() => agent.Invoke(new PeriodicTask("PeriodicAgent")));
                Dispatcher.Ui.Run(TimeSpan.FromSeconds(30), () => agent.done);
                Console.SetOut(console);
            }

            Assert.True(agent.done);
            Assert.Equal(before, ShellTile.ActiveTiles.Select(t => t.ToString()));
            // The server saw the licence check alone, which it refuses: no weather was asked for.
            var requests = log.ToString().Split('\n', StringSplitOptions.RemoveEmptyEntries).Where(l => !l.StartsWith("[")).ToList();
            Assert.NotEmpty(requests);
            Assert.All(requests, r => Assert.StartsWith("POST oauth.weather.example/authorize", r));
            Assert.False(store.FileExists("Shared/ShellContent/tiles/" + Cities[0] + "_Medium_Tile.png"));
        }

        [Fact]
        public void CityFlipTileGetsItsImagesAndBackTexts()
        {
            store.CreateDirectory("Shared/ShellContent/tiles");
            using (var earlier = store.CreateFile("Shared/ShellContent/tiles/101010100_Medium_Tile.png"))
                earlier.Write(new byte[1 << 20]);
            new TileToImage().UpdateDetialsTile(Nav(Cities[0]), Cities[0], "北京", CityWeather(Cities[0], "北京"));

            var tile = ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString == Nav(Cities[0]));
            Assert.Equal("北京", tile.data["BackTitle"]);
            Assert.Equal("星期四 25°C-18°C\n星期五 26°C-19°C", tile.data["BackContent"]);
            Assert.Equal("星期四 25°C-18°C 东北风 3-4级\n星期五 26°C-19°C 东北风 3-4级", tile.data["WideBackContent"]);
            Assert.Equal("isostore:/Shared/ShellContent/tiles/101010100_Medium_Tile.png", tile.data["BackgroundImage"]);
            Assert.Equal("isostore:/Shared/ShellContent/tiles/101010100_Wide_Tile.png", tile.data["WideBackgroundImage"]);
            Assert.Equal(new[] { 336, 336 }, PngSize("101010100_Medium_Tile.png"));
            Assert.Equal(new[] { 691, 336 }, PngSize("101010100_Wide_Tile.png"));
            Assert.Equal("旧", ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString == Nav(Cities[1])).data["BackContent"]);
        }

        [Fact]
        public void AFilledForecastGapIsConvertedOnlyOnReadInFahrenheit()
        {
            settings["TemperatureUnitSetting"] = "Fahrenheit";
            var forecastInfo = System.Json.JsonValue.Parse("[" + string.Join(",", new[] { "20", "?", "21" }.Select(night =>
                "{\"fa\":\"00\",\"fb\":\"01\",\"fc\":\"30\",\"fd\":\"" + night + "\",\"fe\":\"1\",\"ff\":\"1\",\"fg\":\"1\",\"fh\":\"1\",\"fi\":\"04:50|19:46\"}")) + "]");
            var forecasts = (List<WeatherForecast>)typeof(WeatherFactory).GetMethod("CreateForecasts", System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { forecastInfo });
            Assert.Equal(new[] { "68", "70", "70" }, forecasts.Select(f => f.NightTemperature));
        }

        [Fact]
        public void ALoneGapOrAMissingIndexLevelStillGivesTheWeather()
        {
            Func<Type, string, string, object> create = (factory, section, json) => factory.GetMethod(section, System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Static)
                .Invoke(null, new object[] { System.Json.JsonValue.Parse(json) });
            var live = (WeatherLive)create(typeof(WeatherFactory), "CreateLive", "{\"l1\":\"?\",\"l2\":\"60\",\"l3\":\"1\",\"l4\":\"1\",\"l5\":\"01\",\"l6\":\"0\",\"l7\":\"08:00\"}");
            Assert.Equal(new[] { "" }, live.Temperatures);
            var forecasts = (List<WeatherForecast>)create(typeof(WeatherFactory), "CreateForecasts",
                "[{\"fa\":\"00\",\"fb\":\"01\",\"fc\":\"30\",\"fd\":\"?\",\"fe\":\"1\",\"ff\":\"1\",\"fg\":\"1\",\"fh\":\"1\",\"fi\":\"04:50|19:46\"}]");
            Assert.Equal("", forecasts.Single().NightTemperature);
            var index = "[{" + string.Join(",", Enumerable.Range(1, 7).Select(i => "\"i" + i + "\":\"中等\"")) + "}]";
            Assert.Equal("", ((List<WeatherIndex>)create(typeof(WeatherFactory), "CreateIndexs", index)).Single().DescriptionForAcquired);
            Assert.Equal("", ((List<Task.WeatherIndex>)create(typeof(Task.WeatherFactory), "CreateIndexs", index)).Single().LevelForAcquired);
        }

        [Fact]
        public void APinnedCityTileTakesTheFrontAndBackImagesGiven()
        {
            TileHelper.UpdateSecondaryTile(Nav(Cities[0]), "北京", "/Assets/Tiles/front.png", "北京", "晴", "/Assets/Tiles/back.png");
            Task.ScheduledAgent.UpdateSecondaryTile(Nav(Cities[1]), "上海", "isostore:/Shared/ShellContent/tiles/front.png", "上海", "晴", "/Assets/Tiles/back.png");
            var tiles = Cities.Select(city => ShellTile.ActiveTiles.Single(t => t.NavigationUri.OriginalString == Nav(city)).data).ToList();
            Assert.Equal(new[] { "/Assets/Tiles/front.png", "/Assets/Tiles/back.png" }, new[] { tiles[0]["BackgroundImage"], tiles[0]["BackBackgroundImage"] });
            Assert.Equal(new[] { "isostore:/Shared/ShellContent/tiles/front.png", "/Assets/Tiles/back.png" }, new[] { tiles[1]["BackgroundImage"], tiles[1]["BackBackgroundImage"] });
        }

        [Fact]
        public void PrimaryTileSummarisesTheLockScreenCityElseTheDefaultCityOnly()
        {
            settings["DefaultCity"] = Cities[0];
            var primary = ShellTile.ActiveTiles.First();
            primary.data.Remove("BackContent");
            var agent = new Task.ScheduledAgent();

            agent.UpdateLockScreen(CityWeather(Cities[0], "北京"));
            Assert.Equal("北京 21°C 多云 湿度60%", primary.data["BackContent"]);
            agent.UpdateLockScreen(CityWeather(Cities[1], "上海"));
            Assert.Equal("北京 21°C 多云 湿度60%", primary.data["BackContent"]);

            settings["LockScreenCityKey"] = Cities[1];
            agent.UpdateLockScreen(CityWeather(Cities[1], "上海"));
            Assert.Equal("上海 21°C 多云 湿度60%", primary.data["BackContent"]);
            agent.UpdateLockScreen(CityWeather(Cities[0], "北京"));
            Assert.Equal("上海 21°C 多云 湿度60%", primary.data["BackContent"]);
        }
    }
}
