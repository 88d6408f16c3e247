// Stand-in for the ad service at ads.example: app.aspx offers the one ad of Data/ad.json as the
// ad list XML (plain text, as an ad server sends it), whose log URL is log.aspx here; log.aspx
// keeps each reported event (its query) as one line of ads.log in the server's data folder.
using System.IO;
using System.Text.Json.Nodes;

namespace Services
{
    static class Ads
    {
        static readonly object Lock = new object();

        public static string Offer(Call call)
        {
            call.Plain = true;
            var ad = JsonNode.Parse(File.ReadAllText(Path.Combine(Server.DataFiles, "ad.json")));
            return "<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<AdList>\n<Lid>" + ad["lid"] + "</Lid>\n"
                + "<LogUrl><![CDATA[http://ads.example/log.aspx]]></LogUrl>\n"
                + "<MediaPlayerData><Aid>" + ad["aid"] + "</Aid><MaterialPath>" + ad["picture"] + "</MaterialPath><LinkUrl>" + ad["link"] + "</LinkUrl></MediaPlayerData>\n</AdList>";
        }

        public static string Report(Call call)
        {
            call.Plain = true;
            lock (Lock)
            {
                File.AppendAllText(Path.Combine(call.DataFolder, "ads.log"), call.Query.TrimStart('?') + "\n");
            }
            return "OK";
        }
    }
}
