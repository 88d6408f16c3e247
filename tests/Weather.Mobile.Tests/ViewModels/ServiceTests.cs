/*
 * Exercises the view-model calls that reach outside services: news paging, the forecast text and
 * Weibo share, the almanac, feedback, GPS city lookup, and ad fetching and reporting. Each call
 * runs through OnUi, and its effect is checked in one of three places: the returned value, the
 * Shown message list and UserData records, or files written under Data. Two tests change
 * process-wide inputs partway through: the Weibo access token and the PHONE_GPS environment
 * variable. Their later assertions depend on that order.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Ad;
using Weather.Mobile.ViewModels.ViewModel.Calendar;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Weather.Mobile.ViewModels.ViewModel.Share;
using Weather.Mobile.ViewModels.ViewModel.User;
using Xunit;

namespace ViewModels.Tests
{
    /// <summary>
    /// The jobs that reach a server (news, almanac, feedback, the GPS city, ads) or the phone's
    /// sharing, through the stand-in server and the stand-ins as the pages use them.
    /// </summary>
    public class ServiceTests : PhoneTest
    {
        [Fact]
        public void NewsPagesAreAddedWithAMoreLinkUntilTheLast()
        {
            var city = Open(Beijing);
            Assert.True(OnUi(() => city.OnlyUpdateNews(1)));
            // news is captured once, so the checks after page 2 only pass if the same collection
            // is updated in place.
            var news = city.WeatherMediaDataObject.News;
            Assert.Equal(6, news.Count);
            Assert.Equal("更多", news.Last().Title);
            // Page 2 grows the list from 6 to 7 and removes the trailing 更多 entry, so the link
            // sits only after pages that are not the last.
            Assert.True(OnUi(() => city.OnlyUpdateNews(2)));
            Assert.Equal(7, news.Count);
            Assert.DoesNotContain(news, n => n.Title == "更多");
            Assert.Equal("2", city.WeatherMediaDataObject.CurrentPageNum);
        }

        [Fact]
        public void ForecastTextAndTheWeiboShareOfTheOpenCity()
        {
            Cached(Beijing);
            Open(Beijing);
            var text = OnUi(() => ShareViewModel.GetForecastTextMessage(Beijing, 3));
            Assert.StartsWith("北京,", text);
            Assert.Contains(",多云,30°C/20°C;", text);
            Assert.Contains(",多云,28°C/18°C;", text);
            // Asking for 3 days gives exactly three semicolons, one closing each day's entry.
            Assert.Equal(3, text.Count(c => c == ';'));

            var page = new PhoneApplicationPage();
            // The screenshot is saved before sharing because the Weibo post is expected to end
            // with the screen.jpg attachment.
            OnUi(() => ShareViewModel.SaveScreenshot(page));
            Assert.True(IsolatedStorageFile.GetUserStoreForApplication().FileExists(ShareViewModel.ShareScreenFileName));
            SettingsViewModel.SinaWeiboAccessToken = "token";
            // The second argument is a condition on Shown; a [message] entry marks the end of the
            // share.
            OnUi(() => new ShareViewModel().ShowSharePage(), () => Shown.Any(s => s.StartsWith("[message]")));
            Assert.Contains(Shown, s => s.StartsWith("[weibo] 北京,") && s.EndsWith(" [screen.jpg]"));
            Assert.Contains("[message] 发送成功", Shown);
            // A successful share records exactly one UserData.Share entry, on the weibo channel.
            Assert.Equal("weibo", UserData.Share.Single().Channel);

            SettingsViewModel.SinaWeiboAccessToken = "";
            // Shown is cleared so the exact comparison below sees only the failed attempt.
            Shown.Clear();
            OnUi(() => new ShareViewModel().ShowSharePage(), () => Shown.Any(s => s.StartsWith("[message]")));
            // With an empty token, only the error message with code 2 appears and no weibo line is
            // shown.
            Assert.Equal(new[] { "[message] 服务器返回错误，错误代码:2" }, Shown);
        }

        [Fact]
        public void AlmanacAndFeedbackComeFromTheirServices()
        {
            var almanac = OnUi(() => new CalendarViewModel().GetAlmanac(new DateTime(2014, 2, 4, 18, 0, 0)));
            Assert.Equal("正月初五 立春", almanac.Nl);
            Assert.Equal("甲午年 丙寅月 丙午日", almanac.Tgdz);
            Assert.Equal("马", almanac.Sx);
            // Send returns the reply text, and the feedback ends up in feedback.jsonl under Data.
            Assert.Equal("success", OnUi(() => FeedBackViewModel.Send("qq 10001", "预报很准")));
            Assert.Contains("预报很准", File.ReadAllText(Path.Combine(Data, "feedback.jsonl")));
        }

        [Fact]
        public void GpsCityIsTheNearestOneAndNoneWithoutAFix()
        {
            // Without PHONE_GPS, the lookup gives null and GPS reads as disabled; this failed
            // lookup adds nothing to GpsCityList.
            Assert.Null(OnUi(() => GlobalViewModel.GetCityByCurrentGPS()));
            Assert.False(GlobalViewModel.IsEnableGPS());
            Environment.SetEnvironmentVariable("PHONE_GPS", "31.2,121.5");
            Assert.True(GlobalViewModel.IsEnableGPS());
            Assert.Equal("上海", OnUi(() => GlobalViewModel.GetCityByCurrentGPS()).AreaName);
            Environment.SetEnvironmentVariable("PHONE_GPS", "39.9,116.4");
            Assert.Equal(Beijing, OnUi(() => GlobalViewModel.GetCityByCurrentGPS()).Id);
            // GpsCityList keeps successful lookups in call order, so the Shanghai fix comes first
            // and index 1 holds the second fix's latitude as the string "39.9".
            Assert.Equal(new[] { "1010201", "1010101" }, UserData.GpsCityList.Select(l => l.CityId));
            Assert.Equal("39.9", UserData.GpsCityList[1].Lati);
        }

        [Fact]
        public void TheAdIsShownAndItsEventsReported()
        {
            var ad = OnUi(() => AdService.GetAdPic());
            Assert.Equal("http://ads.example/material/3021.png", ad.PicPath);
            Assert.Equal("http://ads.example/click/3021", ad.PicClickLink);
            Assert.Equal(UriKind.Absolute, ad.LinkUriKind);
            Assert.True(OnUi(() => AdService.ReportLog("1")));
            Assert.True(OnUi(() => AdService.ReportLog("3")));
            var reports = File.ReadAllLines(Path.Combine(Data, "ads.log"));
            // Each log line is a set of &-separated key=value pairs; Substring(5) drops "Type=",
            // which leaves 1 and 3 in the order reported.
            Assert.Equal(new[] { "1", "3" }, reports.Select(r => r.Split('&').Single(p => p.StartsWith("Type=")).Substring(5)));
            // Both reports start with the same Aid of 3021, the id seen in the picture path from
            // GetAdPic.
            Assert.All(reports, r => Assert.StartsWith("Aid=3021&Lid=1407&", r));
        }
    }
}
