/*
 * Drives the app through AppPhone with scripted commands (tap, select, type, back, close, nav,
 * wait, show, tiles), then searches the returned text for controls, screens and logged side
 * effects such as [push], [tile], [sms] and [browser] lines. All tests but one begin with Started,
 * which stores Beijing and its cache before the phone starts, so the main page opens on cached
 * weather. Restart clears the loaded cities and starts again, so what a test reads after it comes
 * from stored settings and files. Files the app writes, such as statistics.jsonl, feedback.jsonl
 * and ads.log, are read under phone.Data.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;
using Microsoft.Phone.Scheduler;
using Microsoft.Phone.Shell;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Xunit;

namespace Weather.Mobile.Tests.App
{
    /// <summary>
    /// The pages of the application bar's menu (settings, feedback, about, calendar, share) and the
    /// pages nothing opens, run in the phone stand-in from the main page of a city with cached weather.
    /// </summary>
    public class SettingsPagesTests
    {
        /// <summary>
        /// The city and its cache are saved before Start so the first screen loads Beijing from the
        /// cache; gps, when given, is passed to AppPhone.
        /// </summary>
        static AppPhone Started(string gps = null)
        {
            var phone = new AppPhone(gps);
            MyCityViewEntity.AddMyCity(AppPhone.Beijing);
            AppPhone.SaveCache();
            phone.Start();
            return phone;
        }

        /// <summary>Starts the app again, as a new process: no city loaded.</summary>
        static void Restart(AppPhone phone)
        {
            // Without clearing, the second Start would find the cities the first one loaded, and
            // the test could not tell whether they are read back from storage.
            RequestContext.CityCollection.Clear();
            phone.Start();
        }

        [Fact]
        public void SettingsAreKeptAcrossStartsAndTheShownTemperaturesConvert()
        {
            using (var phone = Started())
            {
                // Picks Fahrenheit, turns auto location on, and takes update interval choice 2 and
                // lock screen choice 1, since choice 0 is the no-city entry.
                phone.Run("tap 设置\ntap 华氏度\ntap 自动定位\nselect updateInterval 2\ntap lockScreenCity[1]");
                // The cached 21°C comes back as 70, because 21 × 9 / 5 + 32 = 69.8, which rounds
                // up.
                Assert.Contains("TextBlock: 70\n", phone.Run("back\nshow"));
                phone.Run("close");
                Restart(phone);
                // After the restart each choice must come back from storage: interval index 2
                // reads 3小时, and lock screen index 1 is Beijing, whose id is also in
                // Models.Settings.
                var shown = phone.Run("tap 设置\nshow");
                Assert.Contains("RadioButton: 摄氏度 off\n  RadioButton: 华氏度 on", shown);
                Assert.Contains("ToggleSwitch: 自动定位 on", shown);
                Assert.Contains("*[2] 3小时", shown);
                Assert.Contains("[0] 取消定制", shown);
                Assert.Contains("*[1] 北京", shown);
                Assert.Equal(AppPhone.Beijing, Models.Settings.LockScreenCity);
            }
        }

        [Fact]
        public void WarningPushOpensTheChannelOnCloseAndSavesItsUri()
        {
            using (var phone = Started())
            {
                // Push starts off, so closing writes no [push] line.
                Assert.Contains("ToggleSwitch: 预警推送 off", phone.Run("tap 设置\nshow"));
                Assert.DoesNotContain("[push]", phone.Run("close"));
                Restart(phone);
                // Turning push on takes effect only at close, where the channel is opened and its
                // uri is logged; the regex takes the text after "opened: " up to the next space.
                var closed = phone.Run("tap 设置\ntap 预警推送\nclose");
                var uri = Regex.Match(closed, @"\[push\] channel WeatherChannel opened: (\S+)").Groups[1].Value;
                Assert.StartsWith("http://push.example/channel/WeatherChannel/", uri);
                Assert.Equal(uri, Models.Settings.ChannelUri);
            }
        }

        [Fact]
        public void SettingsActOnTheAgentTheLocationTheLockScreenAndThePushAddress()
        {
            using (var phone = new AppPhone("39.9,116.4"))
            {
                MyCityViewEntity.AddMyCity(AppPhone.Shanghai);
                MyCityViewEntity.AddMyCity(AppPhone.Beijing);
                AppPhone.SaveCache();
                phone.Start();
                // No periodic agent exists until the settings page sets an interval.
                Assert.Null(ScheduledActionService.Find("PeriodicAgent"));
                // lockScreenCity[2] is Beijing here, after the no-city entry and Shanghai, in the
                // order the cities were added; wait 1 gives the steps logged after close time to
                // run before the log is read.
                var closed = phone.Run("tap 设置\nselect updateInterval 2\ntap 预警推送\ntap lockScreenCity[2]\nback\ntap 设置为锁屏\nclose\nwait 1");
                Assert.Contains("[tile] updated / BackContent=北京 21°C 多云 湿度63%", closed);
                Assert.Contains("[scheduler] PeriodicTask 'PeriodicAgent' scheduled", closed);
                var uri = Regex.Match(closed, @"\[push\] channel WeatherChannel opened: (\S+)").Groups[1].Value;

                // Reads the newest statistics post on each call, so every check sees the latest
                // close.
                Func<JsonNode> posted = () => JsonNode.Parse(File.ReadAllLines(Path.Combine(phone.Data, "statistics.jsonl")).Last());
                // Returning to the main page and closing posts statistics with the channel uri as
                // pushAdd and, while auto location is off, an empty county id.
                phone.Run("nav /MainPage.xaml\nclose\nwait 1");
                Assert.Equal(uri, (string)posted()["pushAdd"]);
                Assert.Equal("", (string)posted()["location"]["countyId"]);
                // With auto location on, the phone's 39.9,116.4 position is resolved on the next
                // main page visit, and the following close posts Beijing's id.
                phone.Run("nav /MainPage.xaml\ntap 设置\ntap 自动定位\nclose\nnav /MainPage.xaml\nwait 1\nclose\nwait 1");
                Assert.Equal(AppPhone.Beijing, (string)posted()["location"]["countyId"]);
            }
        }

        [Fact]
        public void TheSettingsAdIsShownAndReportedWhenShownAndTapped()
        {
            using (var phone = Started())
            {
                // The ad image needs wait 1 to load; tapping it opens the ad's click address in
                // the browser.
                Assert.Contains("Image AdImage: http://ads.example/material/3021.png", phone.Run("tap 设置\nwait 1\nshow"));
                Assert.Contains("[browser] http://ads.example/click/3021", phone.Run("tap AdImage\nwait 1"));
                // ads.log gets one line per report; the third &-separated field is Type=1 for the
                // display and then Type=3 for the tap.
                var reports = File.ReadAllLines(Path.Combine(phone.Data, "ads.log"));
                Assert.Equal(new[] { "Type=1", "Type=3" }, reports.Select(r => r.Split('&')[2]));
            }
        }

        [Fact]
        public void FeedbackLeftAtAHintSendsNothingAndFocusesThatBox()
        {
            using (var phone = Started())
            {
                var feedback = Path.Combine(phone.Data, "feedback.jsonl");
                // With both boxes at their hints, send writes nothing; only the contact box is
                // emptied, which is how the focused box shows, and the content box keeps its hint.
                var shown = phone.Run("tap 意见反馈\ntap 发送\nshow");
                Assert.Contains("TextBox txtContact: \"\"\n  TextBox txtContent: \"输入您的建议\"", shown);
                // Once contact is filled, send stops at the content box, which is emptied in turn,
                // and still no file is written.
                shown = phone.Run("type txtContact qq 10001\ntap 发送\nshow");
                Assert.Contains("TextBox txtContact: \"qq 10001\"\n  TextBox txtContent: \"\"", shown);
                Assert.False(File.Exists(feedback));

                // Only with both boxes filled is the feedback written, a toast shown and the form
                // reset to its hints.
                shown = phone.Run("type txtContent 预报很准\ntap 发送\nshow");
                Assert.Contains("[toast] 发送成功", shown);
                Assert.Contains("TextBox txtContact: \"输入您的手机/邮箱\"", shown);
                Assert.Contains("\"contact\":\"qq 10001\",\"content\":\"预报很准\"", File.ReadAllText(feedback));
            }
        }

        [Fact]
        public void AboutCallsAndOpensTheWebSiteAndWeibo()
        {
            using (var phone = Started())
            {
                // The number and both addresses are tapped by their shown text.
                var done = phone.Run("tap 关于\ntap 400-000-0000\ntap http://www.weather.example\ntap http://weibo.example/weather");
                Assert.Contains("[call] 400-000-0000", done);
                Assert.Contains("[browser] http://www.weather.example", done);
                Assert.Contains("[browser] http://weibo.example/weather", done);
            }
        }

        [Fact]
        public void CalendarStepsMonthsAndShowsATappedDaysAlmanac()
        {
            using (var phone = Started())
            {
                // The first cell, Cal[0], holds the first day of the shown month, so month(d)
                // checks which month is on screen.
                var first = new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1);
                Func<DateTime, string> month = d => "Calendar Cal\n      [0] " + d.ToString("yyyy-MM-dd") + "\n";
                Assert.Contains(month(first), phone.Run("tap 日历\nshow"));
                Assert.Contains(month(first.AddMonths(-1)), phone.Run("tap 上月\nshow"));
                // From last month, two steps forward land on next month; 今天 then returns to the
                // current month.
                Assert.Contains(month(first.AddMonths(1)), phone.Run("tap 下月\ntap 下月\nshow"));
                Assert.Contains(month(first), phone.Run("tap 今天\nshow"));

                // Cal[3] is the 4th of the month; if the month starts on a Tuesday it is a Friday,
                // DayOfWeek 5, which picks 五 from 日一二三四五六, where Sunday is 0.
                var popup = phone.Run("tap Cal[3]\nwait 1\nshow");
                popup = popup.Substring(popup.IndexOf("popup:"));
                Assert.Contains("TextBlock: " + first.AddDays(3).ToString("yyyy.M.d") + "\n", popup);
                Assert.Contains("TextBlock: 星期" + "日一二三四五六"[(int)first.AddDays(3).DayOfWeek] + "\n", popup);
                // Only the shape of the almanac line is checked: three two-character fields before
                // 年, 月 and 日.
                Assert.Matches(@"TextBlock: \S\S年 \S\S月 \S\S日\n", popup);
                // back closes the popup rather than leaving the main page.
                var left = phone.Run("back\nshow");
                Assert.Contains("screen /MainPage.xaml", left);
                Assert.DoesNotContain("popup:", left);
            }
        }

        [Fact]
        public void ShareSmsComposesTheChosenDaysOfTheChosenCity()
        {
            using (var phone = Started())
            {
                // The share form opens on the current city, Beijing.
                var shown = phone.Run("tap 分享\ntap 短信\nshow");
                Assert.Contains("ListPicker myCity: 城市 北京", shown);
                // Days choice 2 gives three ';' in the single [sms] line, which starts with the
                // city name.
                var sms = phone.Run("select days 2\ntap 发送短信").Split('\n').Single(l => l.StartsWith("[sms] "));
                Assert.StartsWith("[sms] 北京,", sms);
                Assert.Equal(3, sms.Count(c => c == ';'));
            }
        }

        [Fact]
        public void WeiboSignsInThenSharesTheScreenshotAndForecast()
        {
            using (var phone = Started())
            {
                // With no token stored, the first share goes to the sign-in page.
                Assert.Contains("screen /WeiboSdk;component/PageViews/AuthenticationView.xaml", phone.Run("tap 分享\ntap 新浪微博\nshow"));
                // After signing in, the post is sent with text that starts with the city and ends
                // with the app's name and the screenshot, and the app returns to the share page.
                var shared = phone.Run("tap 登录\nok\nshow");
                Assert.Matches(@"\[weibo\] 北京,.*\(@" + Regex.Escape(AppPhone.AppName) + @"\) \[screen\.jpg\]", shared);
                Assert.Contains("[message] 发送成功", shared);
                Assert.Contains("screen /Views/Share.xaml", shared);
                // The token is kept with an expiry more than 23 hours ahead.
                Assert.False(string.IsNullOrEmpty(SettingsViewModel.SinaWeiboAccessToken));
                Assert.True(SettingsViewModel.SinaWeiboAccessTokenExpireTime > DateTime.Now.AddHours(23));
            }
        }

        [Fact]
        public void PagesNothingOpensOpenByTheirLinks()
        {
            using (var phone = Started("31.2,121.5"))
            {
                // VideoList shows whatever address the current city's media data holds.
                RequestContext.Current.City.WeatherMediaDataObject.VideoPageUri = "http://videos.example/forecast/";
                Assert.Contains("WebBrowser bro: http://videos.example/forecast/", phone.Run("nav /Views/VideoList.xaml\nshow"));
                Assert.Contains("screen /Views/Forecast.xaml", phone.Run("nav /Views/Forecast.xaml\nshow"));
                // With no city found, yes keeps the page.
                Environment.SetEnvironmentVariable("PHONE_GPS", null);
                Assert.Contains("screen /Views/FirstBoot.xaml", phone.Run("nav /Views/FirstBoot.xaml\nwait 1\ntap 是\nshow"));
                // With the position back, FirstBoot finds and shows Shanghai.
                Environment.SetEnvironmentVariable("PHONE_GPS", "31.2,121.5");
                Assert.Contains("TextBlock txtCityName: 上海", phone.Run("nav /Views/FirstBoot.xaml\nwait 1\nshow"));
                // Settings.xaml opens on its 设置 pivot item.
                Assert.Contains("*设置 | 意见反馈 | 关于\n      Setting setting", phone.Run("nav /Settings.xaml\nshow"));

                // The tile is pinned before TileImage is built; after the constructor runs,
                // LiveTile.jpg exists in the shared tiles folder and the tile lists it as its back
                // image.
                ShellTile.Create(new Uri("/MainPage.xaml?city=" + AppPhone.Beijing, UriKind.Relative), new StandardTileData());
                new TileImage();
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                    Assert.True(store.FileExists("Shared/ShellContent/tiles/LiveTile.jpg"));
                Assert.Contains("BackBackgroundImage=isostore:/Shared/ShellContent/tiles/LiveTile.jpg", phone.Run("tiles"));
            }
        }
    }
}
