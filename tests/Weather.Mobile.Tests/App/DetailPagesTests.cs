using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Weather.Mobile.ViewModels.ViewEntity;
using Xunit;

namespace Weather.Mobile.Tests.App
{
    /// <summary>
    /// The detail pages the main page opens (an index, the indexes to show, the trend charts, the
    /// warnings, a news article) with the city's cached weather, and their ads.
    /// </summary>
    public class DetailPagesTests
    {
        /// <summary>
        /// The caller must dispose the returned phone; the city and cache are saved before Start so
        /// the app loads them when it opens.
        /// </summary>
        static AppPhone Started()
        {
            var phone = new AppPhone();
            MyCityViewEntity.AddMyCity(AppPhone.Beijing);
            AppPhone.SaveCache();
            phone.Start();
            return phone;
        }

        /// <summary>Runs the commands, then lets the app run until the screen shows the text (10 s at most).</summary>
        static string ShowWhen(AppPhone phone, string commands, string text)
        {
            var shown = phone.Run(commands + "\nshow");
            // At most 50 waits of 0.2 s; if the text never appears, the last output is returned
            // anyway and the caller's assertion fails on it.
            for (int i = 0; i < 50 && !shown.Contains(text); i++)
                shown = phone.Run("wait 0.2\nshow");
            return shown;
        }

        [Fact]
        public void IndexDetailShowsTheTappedIndexAndReportsItsAd()
        {
            using (var phone = Started())
            {
                var shown = ShowWhen(phone, "select pivot 1\ntap allIndexList[0]", "AdImage: http");
                Assert.Contains("screen /Views/IndexDetail.xaml\n  TextBlock: 穿衣指数\n  TextBlock: 炎热\n  TextBlock: 建议着短衫", shown);
                Assert.Contains("Image AdImage: http://ads.example/material/3021.png", shown);
                Assert.Contains("[browser] http://ads.example/click/3021", phone.Run("tap AdImage"));
                var log = Path.Combine(phone.Data, "ads.log");
                // Waits until the server has logged exactly two reports, then checks only their
                // Type fields, in order.
                for (int i = 0; i < 50 && !(File.Exists(log) && File.ReadAllLines(log).Length == 2); i++)
                    phone.Run("wait 0.2");
                var reports = File.ReadAllLines(log);
                Assert.Equal(new[] { "Type=1", "Type=3" }, reports.Select(r => Regex.Match(r, "Type=\\d").Value));

                // Back from the browser the ad is shown again, and a tap opens it once.
                phone.Run("deactivate\nactivate");
                // Reactivation shows the ad again, which the server logs as a third report.
                for (int i = 0; i < 50 && File.ReadAllLines(log).Length < 3; i++)
                    phone.Run("wait 0.2");
                Assert.Single(Regex.Matches(phone.Run("tap AdImage"), @"\[browser\]"));
            }
        }

        [Fact]
        public void CustomIndexesKeepAtLeastFourAndAreSaved()
        {
            using (var phone = Started())
            {
                Assert.Contains("[4] 感冒指数", phone.Run("select pivot 1\ntap 定制指数\nshow"));
                // Five indexes are listed; dropping the first leaves four, so dropping a second is
                // refused with the message that "ok" dismisses, and the saved list keeps 洗车指数.
                Assert.Contains("[message] 您需要至少保留4个指数", phone.Run("tap 紫外线指数\ntap 洗车指数\nok"));
                var shown = phone.Run("tap 保存\nshow");
                Assert.Contains("[3] 感冒指数 | 中等", shown);
                Assert.DoesNotContain("紫外线指数", shown);
                Assert.Equal(new[] { "ct", "xc", "yd", "gm" }, Models.Settings.IndexListSetting);
            }
        }

        [Fact]
        public void TrendDetailPagesLabelTheCitysPoints()
        {
            using (var phone = Started())
            {
                phone.Run("select pivot 2");
                // Per chart, the labels SaveCache's data yields: forecast daytime 25, 26; hourly
                // temperature 10 + i / 2; wind i % 5; precipitation i * 0.5; humidity 40 + i.
                var labels = new[] { "25 | 26", "10 | 10 | 11", "0 | 1 | 2 | 3 | 4 | 0", "0 | 0.5 | 1", "40 | 41 | 42" };
                for (int i = 0; i < labels.Length; i++)
                {
                    var shown = phone.Run("select lbChart " + i + "\nshow\nback");
                    Assert.Contains(labels[i], string.Join(" | ", Regex.Matches(shown, @"TextBlock: ([\d.]+)\n").Select(m => m.Groups[1].Value)));
                }
                // Item 23, the last hour, is labelled 14:00, the same as the release time
                // SaveCache writes.
                Assert.Contains("[23] 14:00", phone.Run("select lbChart 4\nshow\nback"));

                phone.Run("select lbChart 2\ndeactivate\nactivate");
                // After reactivation the wind chart still shows 23 numeric labels.
                Assert.Equal(23, Regex.Matches(phone.Run("show"), @"TextBlock: \d+\n").Count);
                // The page keeps its view model when the app is left, so its hours are still bound.
                Assert.Contains("[23] 14:00", phone.Run("back\nselect lbChart 3\ndeactivate\nactivate\nshow"));

                var week = phone.Run("nav /Views/ChartTemperature7.xaml\nshow");
                Assert.Contains("TextBlock: 25°C\n    TextBlock: 26°C", week);
                Assert.Contains("TextBlock: 29°C\n    TextBlock: 15°C", week);
            }
        }

        [Fact]
        public void WarningsOfTheSavedCitiesOpenOneCitysWarnings()
        {
            using (var phone = Started())
            {
                Assert.Contains("[0] ../Assets/Warning/0000.png | 北京 | 暴雨蓝色预警", phone.Run("tap 预警信息\nshow"));
                var shown = ShowWhen(phone, "tap ContentList[0]", "AdImage: http");
                Assert.Contains("暴雨蓝色预警 | " + System.DateTime.Today.ToString("yyyy-MM-dd") + " 10:00 | 北京市气象台发布暴雨蓝色预警信号", shown);
                Assert.Contains("Image AdImage: http://ads.example/material/3021.png", shown);
                // "0201" matches the cached warning's TypeIcon 02 followed by its LevelIcon 01.
                Assert.Contains("0201", Models.UserData.PreviewEarlyWaringIds);
            }
        }

        [Fact]
        public void NewsDetailShowsTheArticleFromTheNewsService()
        {
            using (var phone = Started())
            {
                // 更多 is the cached news item with an empty Id; tapping it opens the list from the
                // news service, and the test waits for that list's second item.
                ShowWhen(phone, "select pivot 5\ntap 更多", "[1] 长江中下游入梅");
                var shown = ShowWhen(phone, "tap lbNews[1]", "AdImage: http");
                Assert.Contains("screen /Views/NewsDetail.xaml?id=20140706", shown);
                Assert.Contains("TextBlock PageTitle: 长江中下游入梅", shown);
                Assert.Contains("[1] 天气闷热潮湿，注意食品防霉。", shown);
                Assert.Contains("Image AdImage: http://ads.example/material/3021.png", shown);
            }
        }
    }
}
