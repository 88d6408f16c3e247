// Stand-in for the metadata (app configuration) service at api.weather.example/metaData: answers
// the document in Data/metadata.json for the posted province (a province name or its code,
// the first five digits of its city ids, as in Data/cities.csv). The document holds no "type":
// the app treats a reply with "type" as a notice and does not store it, which is how this server
// says "no newer version" or "unknown province".
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
    static class MetaDataService
    {
        public static string Document(Call call)
        {
            string provinceId = (string)call.Body["provinceId"];
            var city = Cities.All.FirstOrDefault(c => c.Province == provinceId || c.Id.Substring(0, 5) == provinceId);
            if (city == null)
            {
                return Server.Json(new JsonObject { ["type"] = "error", ["message"] = "未知省份" });
            }
            var document = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.DataFiles, "metadata.json")));
            if ((string)call.Body["version"] == (string)document["profile"]["version"])
            {
                return Server.Json(new JsonObject { ["type"] = "latest", ["version"] = (string)document["profile"]["version"] });
            }
            document["profile"]["provinceVersion"] = provinceId;
            document["framework"]["title"] = city.Province + "天气";
            return Server.Json(document);
        }
    }
}
