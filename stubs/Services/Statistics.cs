// Stand-in for the usage-statistics service at stats.example/statistService/statInterface: stores
// each posted record (VeldaNia.UserData as JSON) as one line of statistics.jsonl in the server's
// data folder.
using System.IO;
using System.Text.Json.Nodes;

namespace Services
{
    static class Statistics
    {
        static readonly object Lock = new object();

        public static string Store(Call call)
        {
            if (call.Body == null)
            {
                return Server.Json(new JsonObject { ["status"] = "FAILURE" });
            }
            lock (Lock)
            {
                File.AppendAllText(Path.Combine(call.DataFolder, "statistics.jsonl"), Server.Json(call.Body) + "\n");
            }
            return Server.Json(new JsonObject { ["status"] = "SUCCESS" });
        }
    }
}
