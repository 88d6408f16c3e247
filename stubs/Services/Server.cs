// Stand-in for every server that RalneLio and VeldaNia call: one web server on 127.0.0.1 that the
// app reaches through the standard http_proxy setting, so its requests keep their own hosts
// (absolute-form request lines). Replies use the app's wire format: DecStr XOR over the UTF-8
// text, GZip'd first where the task decompresses (an endpoint may answer plain, as the ad server
// does). Each endpoint works on the files in Data/ beside the program and on the data folder
// given at the start (users, statistics).
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Hosting;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

namespace Services
{
    /// <summary>
    /// One request as an endpoint sees it: the path segments after the first, the decrypted body
    /// (parsed when it is JSON) and the folder where the server keeps what it stores.
    /// </summary>
    public class Call
    {
        public string[] Path;
        public JsonObject Body;
        public string DataFolder;
        /// <summary>The query string; Plain: the reply goes out as it is, without the XOR.</summary>
        public string Query;
        public bool Plain;
    }

    public class Server : IDisposable
    {
        /// <summary>
        /// The dispatch table: "host/first path segment", then "#method" of the posted JSON where
        /// two jobs share a URL. Zip: the task decompresses the reply.
        /// </summary>
        static readonly Dictionary<string, (bool Zip, Func<Call, string> Answer)> Endpoints = new Dictionary<string, (bool, Func<Call, string>)>
        {
            ["oauth.weather.example/authorize"] = (false, Authorize.Refuse),
            ["data.weather.example/hotcity.html"] = (false, Cities.Hot),
            ["api.weather.example/#uuid"] = (false, Devices.NewId),
            ["api.weather.example/#upgrade"] = (false, Devices.Upgrade),
            ["api.weather.example/user#register"] = (false, Users.Register),
            ["api.weather.example/user#login"] = (false, Users.Login),
            ["api.weather.example/metaData"] = (true, MetaDataService.Document),
            ["data.newsfeed.example/adinews"] = (true, News.ListOrArticle),
            ["stats.example/statistService"] = (false, Statistics.Store),
            ["ads.example/app.aspx"] = (false, Ads.Offer),
            ["ads.example/log.aspx"] = (false, Ads.Report),
            ["api.weather.example/feedback"] = (false, Feedback.Store),
            ["api.weather.example/geo"] = (false, Geocoding.Address),
            ["data.weather.example/almanac"] = (true, Almanac.Day),
        };

        /// <summary>
        /// Data/ beside the program: the server's own read-only data.
        /// </summary>
        public static readonly string DataFiles = System.IO.Path.Combine(AppContext.BaseDirectory, "Data");

        static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>
        /// JSON text of a reply, with Chinese text kept as it is.
        /// </summary>
        public static string Json(JsonNode node)
        {
            return node.ToJsonString(JsonOptions);
        }

        readonly WebApplication app;
        readonly string dataFolder;

        /// <summary>
        /// The address to use as the proxy, e.g. http://127.0.0.1:8090.
        /// </summary>
        public string Url { get { return app.Urls.First(); } }

        /// <summary>
        /// Starts listening on 127.0.0.1:port (0 picks a free port); dataFolder keeps users and statistics.
        /// </summary>
        public Server(int port, string dataFolder)
        {
            this.dataFolder = dataFolder;
            Directory.CreateDirectory(dataFolder);
            var builder = WebApplication.CreateSlimBuilder();
            builder.Logging.ClearProviders();
            builder.WebHost.UseUrls("http://127.0.0.1:" + port);
            app = builder.Build();
            app.Run(Handle);
            app.StartAsync().Wait();
        }

        async Task Handle(HttpContext context)
        {
            var body = new MemoryStream();
            await context.Request.Body.CopyToAsync(body);
            string[] path = context.Request.Path.Value.TrimStart('/').Split('/');
            var call = new Call { Path = path.Skip(1).ToArray(), DataFolder = dataFolder, Query = context.Request.QueryString.Value };
            try { call.Body = JsonNode.Parse(RalneLio.DecStr.decrypt(body.ToArray())) as JsonObject; } catch (Exception) { }
            string key = context.Request.Host.Host + "/" + path[0];
            string method = (string)call.Body?["method"];
            string seen = context.Request.Method + " " + context.Request.Host + context.Request.Path + (method == null ? "" : " (" + method + ")");
            (bool Zip, Func<Call, string> Answer) endpoint;
            if (!(method != null && Endpoints.TryGetValue(key + "#" + method, out endpoint)) && !Endpoints.TryGetValue(key, out endpoint))
            {
                Console.WriteLine(seen + ": no endpoint");
                context.Response.StatusCode = 404;
                return;
            }
            byte[] reply = Encoding.UTF8.GetBytes(endpoint.Answer(call));
            if (endpoint.Zip)
            {
                var zipped = new MemoryStream();
                using (var zip = new GZipStream(zipped, CompressionMode.Compress))
                {
                    zip.Write(reply, 0, reply.Length);
                }
                reply = zipped.ToArray();
            }
            Console.WriteLine(seen + ": " + reply.Length + " bytes");
            context.Response.ContentLength = reply.Length;
            context.Response.Headers.CacheControl = "no-cache";
            await context.Response.Body.WriteAsync(call.Plain ? reply : RalneLio.DecStr.encrypt(reply));
        }

        /// <summary>
        /// Blocks until the process is told to stop (Ctrl+C, SIGTERM).
        /// </summary>
        public void WaitForShutdown()
        {
            app.WaitForShutdownAsync().Wait();
        }

        public void Dispose()
        {
            app.StopAsync().Wait();
        }
    }
}
