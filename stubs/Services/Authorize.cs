// Stand-in for the licence (app key authorization) server at oauth.weather.example/authorize.
// It always refuses: the app's licence check stays in force, so weather and media data, which
// sit behind it, are never fetched.
using System.Text.Json.Nodes;

namespace Services
{
    static class Authorize
    {
        public static string Refuse(Call call)
        {
            return Server.Json(new JsonObject { ["status"] = "REFUSED", ["message"] = "授权失败" });
        }
    }
}
