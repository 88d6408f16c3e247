/*
 * Checks the RalneLio request path. The default proxy points to a closed loopback port, so nothing
 * answers unless a test installs Loopback.Answer, and the stored expiration is removed before and
 * after each test.
 */
using System;
using System.IO;
using System.IO.Compression;
using System.IO.IsolatedStorage;
using System.Net;
using System.Text;
using System.Threading.Tasks;
using RalneLio.Utility;
using Xunit;

namespace RalneLio.Tests
{
    public class NetworkTests : IDisposable
    {
        readonly IWebProxy proxy = WebRequest.DefaultWebProxy;
        readonly IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;

        public NetworkTests()
        {
            WebRequest.DefaultWebProxy = Loopback.Closed();
            settings.Remove("expiration");
        }

        public void Dispose()
        {
            WebRequest.DefaultWebProxy = proxy;
            settings.Remove("expiration");
        }

        [Fact]
        public async Task NewsListDecryptsAndDecompressesTheReply()
        {
            string json = "{\"l1\":[{\"n1\":\"7\",\"n2\":\"暴雨\"}],\"l2\":\"1\",\"l3\":\"3\"}";
            var gzip = new MemoryStream();
            using (var zip = new GZipStream(gzip, CompressionMode.Compress))
            {
                zip.Write(Encoding.UTF8.GetBytes(json));
            }
            byte[] reply = gzip.ToArray();
            // encrypt works in place: it returns the same array, whose bytes then differ from the
            // plain gzip.
            Assert.Same(reply, DecStr.encrypt(reply));
            Assert.NotEqual(gzip.ToArray(), reply);
            WebRequest.DefaultWebProxy = Loopback.Answer(reply);

            // GetNewsList decrypts and unzips the single reply back to the JSON.
            Assert.Equal(json, await new NewsListAsyncTask().GetNewsList("news", "1"));
            // The statistics library speaks the same cipher.
            Assert.Equal(gzip.ToArray(), VeldaNia.Util.DecStr.decrypt(DecStr.encrypt(gzip.ToArray())));
        }

        [Fact]
        public async Task PassedExpirationIsRefusedWhenNothingAnswers()
        {
            // An expiration one day past, with no server to renew it, is reported as expired.
            settings["expiration"] = DateTime.Now.AddDays(-1).ToString("yyyy-MM-dd HH:mm:ss");
            Assert.True(await AuthorizeUtil.isExpires("key"));
        }
    }
}
