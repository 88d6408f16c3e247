/*
 * Runs the RalneLio tasks against a Services Server on a free loopback port with its own temporary
 * data folder, reached by pointing WebRequest.DefaultWebProxy at it. The settings keys the tasks
 * write are removed before and after every test. Dispose reloads MetaData after that removal, so
 * later tests do not read this test's metadata.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using RalneLio;
using Xunit;

namespace Services.Tests
{
    /// <summary>
    /// The libraries' own tasks against the stand-in server, started on a free loopback port and
    /// reached as the app reaches it, through the proxy.
    /// </summary>
    public class ServicesTests : IDisposable
    {
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
        readonly string data = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
        /// <summary>
        /// Not readonly, because Start replaces the server in the middle of a test.
        /// </summary>
        Server server;

        public ServicesTests()
        {
            ClearSettings();
            Start();
        }

        public void Dispose()
        {
            server.Dispose();
            WebRequest.DefaultWebProxy = proxy;
            ClearSettings();
            // Runs after ClearSettings, so MetaData is read back without the saved metadata.
            MetaData.Update();
            Directory.Delete(data, true);
        }

        void Start()
        {
            server = new Server(0, data);
            WebRequest.DefaultWebProxy = new WebProxy(server.Url);
        }

        void ClearSettings()
        {
            foreach (var key in new[] { "user_id", "metaData", "AppKey", "expiration" })
            {
                settings.Remove(key);
            }
        }

        [Fact]
        public async Task RegisteredUserLogsInWithItsPasswordOnly()
        {
            Assert.Contains("SUCCESS", await new RegisterAsyncTask().Register("小明", "secret", "xm@mail.example"));
            // A second registration under the same name fails, whatever the password and mail.
            Assert.Contains("FAILURE", await new RegisterAsyncTask().Register("小明", "other", "other@mail.example"));
            // A new server on the same data folder must still know the user, so the registration
            // has to be kept in that folder.
            server.Dispose();
            Start();
            // Signing in by mail with the right password works; signing in by name with a wrong
            // password fails.
            Assert.Contains("SUCCESS", await new LoginAsyncTask().Login("xm@mail.example", "secret", UserType.Owner));
            Assert.Contains("FAILURE", await new LoginAsyncTask().Login("小明", "wrong", UserType.Owner));
        }

        [Fact]
        public async Task EachRequestGetsANewDeviceId()
        {
            // The call itself answers empty, yet a device id is stored, and the next call stores a
            // different one.
            Assert.Equal("", await UUIDAsyncTask.GetUIDFromServer());
            string first = UUIDUtil.GetUID();
            await UUIDAsyncTask.GetUIDFromServer();
            Assert.NotEmpty(first);
            Assert.NotEqual(first, UUIDUtil.GetUID());
        }

        /// <summary>
        /// VersionUpdateAsyncTask posts the version of the app's WMAppManifest.xml (1.0.0.0); the
        /// newest version is posted as the task fills its request.
        /// </summary>
        [Fact]
        public async Task UpgradeIsFoundOnlyForAnOlderVersion()
        {
            // Version 0 is older than the newest version, so an upgrade is offered.
            Assert.Contains("\"UPGRADE\"", await new VersionUpdateAsyncTask().VersionUpdateAsync("0"));
            Assert.Contains("\"LATEST\"", await Upgrade("1.1.0.0"));
        }

        static async Task<string> Upgrade(string softwareVersion)
        {
            // Fills the upgrade request template with the given version, encrypts it, posts it to
            // HTTP_HOST and decrypts the reply.
            byte[] request = Encoding.UTF8.GetBytes(Constants.STR_UPGRADE.Replace("#SOFTWAREVERSION", softwareVersion));
            return Encoding.UTF8.GetString(DecStr.decrypt(await WebHelper.GetData(Constants.HTTP_HOST, DecStr.encrypt(request))));
        }

        [Fact]
        public async Task HotCitiesComeFromTheCityTable()
        {
            var hot = JsonNode.Parse(await new HotCityAsyncTask().GetHotCity()).AsArray();
            Assert.Contains(hot, c => (string)c["id"] == "101010100" && (string)c["name"] == "北京");
            // A city outside the hot list, such as 拉萨, is not returned.
            Assert.DoesNotContain(hot, c => (string)c["name"] == "拉萨");
        }

        [Fact]
        public async Task MetaDataIsSavedAndReadBack()
        {
            Assert.Equal("update completed", await new MetaDataAsyncTask().PostMetaData(CoID.ChinaMobile, "10128"));
            // Update loads the metadata that the post saved.
            MetaData.Update();
            Assert.Equal("广东天气", MetaData.Instance.title);
            Assert.Equal(180, MetaData.Instance.forecastSpan);
            // A current version and an unknown province get a notice, which is not stored.
            Assert.Contains("latest", await new MetaDataAsyncTask().PostMetaData(CoID.ChinaMobile, "10128"));
            // Neither notice replaces the stored metadata.
            Assert.Contains("未知省份", await new MetaDataAsyncTask().PostMetaData(CoID.ChinaMobile, "99999"));
            Assert.Contains("广东天气", MetaDataUtil.GetMetaData());
        }

        [Fact]
        public async Task WeatherIsNullBecauseTheLicenceIsRefused()
        {
            // Even with an app key set, the licence is refused, so the task returns null and no
            // expiration is saved.
            MetaDataUtil.SetAppKey("key");
            Assert.Null(await new WeatherAsyncTask().GetWeatherData("101010100"));
            Assert.False(settings.Contains("expiration"));
        }
    }
}
