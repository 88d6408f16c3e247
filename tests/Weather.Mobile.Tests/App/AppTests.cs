/*
 * Runs the app's main jobs end to end. Each test builds a fresh AppPhone in a using block so its
 * state is undone afterwards. Tests seed cities through MyCityViewEntity.AddMyCity and Beijing's
 * weather through AppPhone.SaveCache before Start, then drive pages with newline-separated phone
 * commands. The assertions check the printed screen and output lines, and the settings, scheduled
 * agent and files the app leaves; the expected numbers follow from the values SaveCache writes.
 */
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.Scheduler;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Weather.Mobile.ViewModels.ViewModel.Tile;
using Xunit;

namespace Weather.Mobile.Tests.App
{
    /// <summary>The app's jobs, run in the phone stand-in as a user runs them.</summary>
    public class AppTests
    {
        [Fact]
        public void StartWithoutCityOpensAddCity()
        {
            using (var phone = new AppPhone())
            {
                // The reply "cancel" goes to the first message box; unlike "ok" in
                // FirstRunAddsTheCityFoundByGps, it leaves GPS locating off, as the last assertion
                // checks.
                var shown = phone.Start("cancel");
                // The stub counts distinct command names across all ListenFor patterns, so this
                // means six named commands, not six phrases.
                Assert.Contains("[voice] installed 6 voice commands", shown);
                Assert.Contains("started: /Views/AddCity.xaml", shown);
                Assert.Equal("YOUR_APP_KEY", IsolatedStorageSettings.ApplicationSettings["AppKey"]);
                Assert.Equal("YOUR_WEIBO_APP_KEY", WeiboSdk.SdkData.AppKey);
                Assert.Null(ScheduledActionService.Find("PeriodicAgent"));
                Assert.False(Models.Settings.OpenGPSLocateSetting);
            }
        }

        [Fact]
        public void AddCityFindsByPinyinOrNameAndRefusesTheSeventh()
        {
            using (var phone = new AppPhone())
            {
                phone.Start("cancel");
                Assert.Matches(@"above\s+\[\d+\] 上海 \| 上海", phone.Run("type cityname shanghai\nshow"));
                Assert.Contains("screen /MainPage.xaml?city=" + AppPhone.Shanghai, phone.Run("tap 上海\nshow"));
                // Shanghai plus these four make five saved cities, so Guangzhou becomes the sixth,
                // and Beijing, the seventh, is refused with a toast while the page stays on
                // AddCity.
                foreach (var id in new[] { "101030100", "101040100", "101050101", "101060101" })
                    MyCityViewEntity.AddMyCity(id);
                Assert.Matches(@"above\s+\[\d+\] 广州 \| 广东", phone.Run("tap 添加城市\ntype cityname 广\nshow"));
                Assert.Contains("screen /MainPage.xaml?city=" + AppPhone.Guangzhou, phone.Run("tap 广州\nshow"));
                var shown = phone.Run("tap 添加城市\ntap 北京\nshow");
                Assert.Contains("[toast] 您最多只能添加6个城市", shown);
                Assert.Contains("screen /Views/AddCity.xaml", shown);
                Assert.Equal(6, MyCityViewEntity.GetMyCity().Count);
            }
        }

        [Fact]
        public void FirstRunAddsTheCityFoundByGps()
        {
            using (var phone = new AppPhone("39.9,116.4"))
            {
                // The GPS position 39.9,116.4 lets the app offer 北京, and the reply "ok" to the
                // privacy prompt turns GPS locating on.
                Assert.Contains("[message] 隐私提示", phone.Start("ok"));
                Assert.Contains("TextBlock txtcity: 北京", phone.Run("show"));
                Assert.Contains("screen /MainPage.xaml?city=" + AppPhone.Beijing, phone.Run("tap OK\nshow"));
                Assert.Equal(new List<string> { AppPhone.Beijing }, MyCityViewEntity.GetMyCity());
                Assert.True(Models.Settings.OpenGPSLocateSetting);
            }
        }

        [Fact]
        public void MainPageWithoutDataShowsTheNetworkMessage()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                // Without SaveCache there is nothing cached to show, so after the two-second wait
                // only the network toast appears and no day rows such as [0] 星期.
                var shown = phone.Start() + phone.Run("wait 2\nshow");
                Assert.Contains("[toast] 网络连接不可用", shown);
                Assert.DoesNotContain("[0] 星期", shown);
            }
        }

        [Fact]
        public void MainPageShowsTheCachedWeather()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                phone.Start();
                var live = phone.Run("show");
                // 21 is the last hourly temperature SaveCache writes: 10 + 23 / 2 with integer
                // division.
                Assert.Contains("TextBlock: 21\n", live);
                Assert.Contains("TextBlock: 多云\n", live);
                Assert.Contains("[6] 星期", live);
                Assert.Contains("[0] 穿衣指数 | 炎热", phone.Run("select pivot 1\nshow"));
                // The chart labels every fourth hour: hours 0, 4, …, 20 give 10 + i / 2 = 10, 12,
                // 14, 16, 18, 20.
                Assert.Contains("实况气温 | 10 | 12 | 14 | 16 | 18 | 20", phone.Run("select pivot 2\nshow"));
                Assert.Contains("SingleImage: http://pic.weather.example/cloud0.gif", phone.Run("select pivot 3\nshow"));
                Assert.Contains("SingleImage: http://pic.weather.example/radar0.gif", phone.Run("select pivot 4\nshow"));
                var news = phone.Run("select pivot 5\nshow");
                Assert.Contains("[0] 暴雨将至", news);
                Assert.Contains("[1] 更多", news);

                // All in one run: the refresh ends with the network toast as in the test above,
                // then the live pivot's speak, pin and lock screen buttons are tapped.
                var done = phone.Run("tap 刷新\nwait 2\nselect pivot 0\ntap 语音\ntap 固定到开始屏幕\ntap 设置为锁屏");
                Assert.Contains("[toast] 网络连接不可用", done);
                // 63% is the humidity of hour 23 (40 + 23); AppName is read from the app rather
                // than written out here.
                Assert.Contains("[speech] " + AppPhone.AppName + ",为您播报,,北京,,21°C,,多云,,湿度63%", done);
                Assert.Contains("[tile] pinned /MainPage.xaml?city=" + AppPhone.Beijing, done);
                Assert.Contains("[tile] updated / BackContent=北京 21°C 多云 湿度63%", done);
                Assert.Contains("[launcher] ms-settings-lock:", done);
            }
        }

        [Fact]
        public void MyCitiesOpenPinUnpinSetDefaultAndDelete()
        {
            using (var phone = new AppPhone())
            {
                foreach (var id in new[] { AppPhone.Shanghai, AppPhone.Beijing, AppPhone.Guangzhou })
                    MyCityViewEntity.AddMyCity(id);
                AppPhone.SaveCache();
                phone.Start();
                // Only Beijing has cached weather; 25 and 15 are its first forecast day's daytime
                // and night temperatures.
                Assert.Contains("[1] 北京 | 多云 | 25 | 15", phone.Run("tap 城市管理\nshow"));
                Assert.Contains("screen /MainPage.xaml?city=" + AppPhone.Beijing, phone.Run("tap MyCityControl[1]\nshow"));
                Assert.Contains("[tile] pinned /MainPage.xaml?city=" + AppPhone.Beijing, phone.Run("tap 城市管理\nhold MyCityControl[1]\ntap 固定到开始屏幕"));
                Assert.Contains("[tile] /MainPage.xaml?city=" + AppPhone.Beijing + " unpinned", phone.Run("back\ntap 城市管理\nhold MyCityControl[1]\ntap 取消固定"));
                // Index 2 is Guangzhou in the order the cities were added; the final list holds
                // only the default and Shanghai, so Beijing is the city deleted.
                phone.Run("hold MyCityControl[2]\ntap 设为默认\nhold MyCityControl[1]\ntap 删除");
                Assert.Equal(AppPhone.Guangzhou, SettingsViewModel.DefaultCity);
                Assert.Equal(new List<string> { AppPhone.Guangzhou, AppPhone.Shanghai }, MyCityViewEntity.GetMyCity());
            }
        }

        [Fact]
        public void DeactivateActivateAndCloseKeepTheWeather()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                phone.Start();
                // The file is deleted first so that its return shows deactivating saved it.
                FileStorage.DeleteFile("Weather", "weather.txt");
                phone.Run("deactivate\nwait 1");
                Assert.True(FileStorage.FileExists("Weather", "weather.txt"));
                // Cleared so that activating as tombstoned must rebuild the collection from the
                // saved file.
                RequestContext.CityCollection = null;
                Assert.Contains("TextBlock: 21\n", phone.Run("activate tombstoned\nshow"));
                Assert.True(RequestContext.CityCollection.ContainsKey(AppPhone.Beijing));

                FileStorage.DeleteFile("Weather", "weather.txt");
                var closed = phone.Run("tap 固定到开始屏幕\nclose\nwait 2");
                Assert.Contains("[tile] updated /MainPage.xaml?city=" + AppPhone.Beijing, closed);
                Assert.True(FileStorage.FileExists("Weather", "weather.txt"));
                // Two lines mean the server received two posts of statistics by the time the app
                // closed.
                Assert.Equal(2, File.ReadAllLines(Path.Combine(phone.Data, "statistics.jsonl")).Length);
            }
        }

        [Fact]
        public void VoiceCommandOpensItsPivotPageAndStartsTheClosedOrBackgroundAppAnew()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                phone.Start();
                // The stub makes the command prefix optional, so both "天气 打开 趋势" and a bare "资讯"
                // match a command.
                Assert.Contains("*趋势", phone.Run("say 天气 打开 趋势\nshow"));
                Assert.Contains("*资讯", phone.Run("say 资讯\nshow"));

                // After close, the command starts the app anew at index=2, the trend pivot, whose
                // chart rows must already be filled.
                var trend = phone.Run("close\nsay 天气 趋势\nshow");
                Assert.Contains("started: /MainPage.xaml?index=2", trend);
                Assert.Contains("*趋势", trend);
                Assert.Contains("实况气温 | 10 | 12 | 14", trend);
                var tile = phone.Run("deactivate\nnav /MainPage.xaml?city=" + AppPhone.Beijing + "\nshow");
                Assert.Contains("started: /MainPage.xaml?city=" + AppPhone.Beijing, tile);
                Assert.Contains("TextBlock: 21\n", tile);
                Assert.DoesNotContain("[crash]", trend + tile);
            }
        }

        [Fact]
        public void PeriodicAgentIsRenewedAndRemovedWithoutAnUpdateInterval()
        {
            using (new AppPhone())
            {
                // With an interval of 2, each call schedules the agent again, so the second Find
                // returns a different object; an interval of 0 removes it.
                Models.Settings.UpdateIntervalSetting = 2;
                new TileScheduleViewModel().StartPeriodicAgent();
                var first = ScheduledActionService.Find("PeriodicAgent");
                new TileScheduleViewModel().StartPeriodicAgent();
                var renewed = ScheduledActionService.Find("PeriodicAgent");
                Assert.NotNull(renewed);
                Assert.NotSame(first, renewed);
                Models.Settings.UpdateIntervalSetting = 0;
                new TileScheduleViewModel().StartPeriodicAgent();
                Assert.Null(ScheduledActionService.Find("PeriodicAgent"));
            }
        }

        [Fact]
        public void PinnedTileConvertsTemperaturesOnce()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                // The unit is set in storage before Start, as if chosen earlier. 79 and 61 are
                // forecast 1's 26 and 16 °C converted once (26 × 1.8 + 32 = 78.8, 16 × 1.8 + 32 =
                // 60.8); a second conversion would give about 174 and 142.
                IsolatedStorageSettings.ApplicationSettings["TemperatureUnitSetting"] = "Fahrenheit";
                phone.Start();
                Assert.Matches("BackContent=星期. 79°F-61°F", phone.Run("tap 固定到开始屏幕"));
            }
        }

        [Fact]
        public void RefreshRedrawsTheTrendChartsOnce()
        {
            using (var phone = new AppPhone())
            {
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                phone.Start();
                var charts = phone.Run("select pivot 2\ntap 刷新\nwait 2\nshow");
                // Wind power is i % 5 at hours 0, 4, …, 20, giving 0, 4, 3, 2, 1, 0, and humidity
                // 40 + i gives 40 to 60; the trailing newline fails the test if a redraw adds
                // points to a row.
                Assert.Contains("[2] 实况风力 | 0 | 4 | 3 | 2 | 1 | 0\n", charts);
                Assert.Contains("| 40 | 44 | 48 | 52 | 56 | 60\n", charts);
            }
        }
    }
}
