/*
 * Runs the models' network jobs against a Services.Server started on a free port with its own
 * temporary data folder, reached by pointing WebRequest.DefaultWebProxy at it. Dispose stops the
 * server, restores the earlier proxy and deletes the folder. Stored reads what the server wrote
 * and expects exactly one JSON line in the file.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Windows;
using Xunit;

namespace Weather.Mobile.Models.Tests
{
    // The agent's namespace Weather.Mobile.Task would hide the task type here.
    using Task = System.Threading.Tasks.Task;

    /// <summary>
    /// The models' jobs that reach a server, against the stand-in server on a free loopback port,
    /// reached through the proxy as the app reaches it.
    /// </summary>
    public class ServerJobsTests : IDisposable
    {
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        readonly Services.Server server;

        public ServerJobsTests()
        {
            // Port 0 lets the server take any free port, and server.Url gives the address to proxy
            // through.
            server = new Services.Server(0, data);
            WebRequest.DefaultWebProxy = new WebProxy(server.Url);
        }

        public void Dispose()
        {
            server.Dispose();
            WebRequest.DefaultWebProxy = proxy;
            Directory.Delete(data, true);
        }

        JsonNode Stored(string file)
        {
            return JsonNode.Parse(File.ReadAllLines(Path.Combine(data, file)).Single());
        }

        [Fact]
        public async Task NewsPagesAndAnArticleComeThroughTheFactory()
        {
            // Page 1 of the news has five items and a visible next button; the last page, numbered
            // by PageCount, hides that button.
            var first = await WeatherMediaFactory.CreateNews("101010100", 1);
            Assert.Equal(5, first.Newses.Count);
            Assert.Equal(Visibility.Visible, first.IsNext);
            var last = await WeatherMediaFactory.CreateNews("101010100", int.Parse(first.PageCount));
            Assert.Equal(Visibility.Collapsed, last.IsNext);

            // The article's two paragraphs arrive with their markup removed.
            var article = await WeatherMediaFactory.GetNewsDetails(last.Newses[0].Id);
            Assert.Equal(last.Newses[0].Title, article.Title);
            Assert.Equal(2, article.PList.Count);
            Assert.DoesNotContain("<", article.PList[0]);
        }

        [Fact]
        public async Task PageViewsReachTheStatisticsService()
        {
            // Clear drops what earlier tests recorded.
            UserData.Clear();
            UserData.EnterPage();
            UserData.LeavePage("MainPage");
            // Backdating the start time by 3 seconds before the second LeavePage makes the stored
            // duration at least 3, over a count of 2.
            UserData.StcStartTime.Push(DateTime.Now.AddSeconds(-3));
            UserData.LeavePage("MainPage");
            UserData.BrowseCityIds.Add("101010100");
            UserData.BrowseCityIds.Add("101020100");
            // The viewed cities not booked, worked out again once a city is booked.
            var data = VeldaNia.UserData.GetInstance();
            // The unbooked list is computed before and after 101020100 is booked, and twice after,
            // so only 101010100 may remain and repeated calls must not add it again.
            data.SetViewedUnbookedCityId();
            UserData.AddMyAddCityList("101020100");
            data.SetViewedUnbookedCityId();
            data.SetViewedUnbookedCityId();
            Assert.Contains("SUCCESS", await UserData.PostUserData(true));

            // Single means exactly one statistics post was stored.
            var page = Stored("statistics.jsonl")["pageViewInfo"].AsArray().Single();
            Assert.Equal("MainPage", (string)page["pageName"]);
            Assert.Equal(2, (int)page["count"]);
            Assert.True((int)page["duration"] >= 3);
            Assert.Equal("101010100", (string)Stored("statistics.jsonl")["viewedCityId"][0]);
            Assert.Equal("[\"101010100\"]", Stored("statistics.jsonl")["viewedUnbookedCityId"].ToJsonString());
        }
    }
}
