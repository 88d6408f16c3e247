// Stand-in for the device service at api.weather.example/ (one URL, told apart by "method"):
// "uuid" hands out a new unique device id; "upgrade" compares the posted software version with
// the newest one in Data/version.json.
using System;
using System.IO;
using System.Text.Json.Nodes;

namespace Services
{
    static class Devices
    {
        /// <summary>
        /// The reply is the id itself, which the app stores as its user id.
        /// </summary>
        public static string NewId(Call call)
        {
            return Guid.NewGuid().ToString("N");
        }

        /// <summary>
        /// {"status":"UPGRADE", version, description} when the newest version is later than the
        /// posted softwareVersion, else {"status":"LATEST", version}.
        /// </summary>
        public static string Upgrade(Call call)
        {
            var newest = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.DataFiles, "version.json")));
            Version posted;
            if (Version.TryParse((string)call.Body["softwareVersion"], out posted) && posted < Version.Parse((string)newest["version"]))
            {
                newest["status"] = "UPGRADE";
                return Server.Json(newest);
            }
            return Server.Json(new JsonObject { ["status"] = "LATEST", ["version"] = (string)newest["version"] });
        }
    }
}
