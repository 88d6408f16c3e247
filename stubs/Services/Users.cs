// Stand-in for the account service at api.weather.example/user (one URL, told apart by "method"):
// "register" stores the user in users.json in the server's data folder; "login" checks the name
// or e-mail and the password against the stored users.
using System.IO;
using System.Linq;
using System.Text.Json.Nodes;

namespace Services
{
    static class Users
    {
        static readonly object Lock = new object();

        static JsonArray Load(Call call, out string file)
        {
            file = Path.Combine(call.DataFolder, "users.json");
            return File.Exists(file) ? (JsonArray)JsonNode.Parse(File.ReadAllText(file)) : new JsonArray();
        }

        static string Status(string status, string message)
        {
            return Server.Json(new JsonObject { ["status"] = status, ["message"] = message });
        }

        public static string Register(Call call)
        {
            string name = (string)call.Body["userName"], email = (string)call.Body["email"];
            if (string.IsNullOrEmpty(name) || string.IsNullOrEmpty((string)call.Body["password"]))
            {
                return Status("FAILURE", "用户名和密码不能为空");
            }
            lock (Lock)
            {
                string file;
                var users = Load(call, out file);
                if (users.Any(u => (string)u["userName"] == name || !string.IsNullOrEmpty(email) && (string)u["email"] == email))
                {
                    return Status("FAILURE", "用户名或邮箱已被注册");
                }
                users.Add(new JsonObject
                {
                    ["userName"] = name,
                    ["password"] = (string)call.Body["password"],
                    ["email"] = email,
                    ["userId"] = (string)call.Body["userId"]
                });
                File.WriteAllText(file, Server.Json(users));
            }
            return Status("SUCCESS", "注册成功");
        }

        public static string Login(Call call)
        {
            string nameOrEmail = (string)call.Body["nameOrEmail"];
            lock (Lock)
            {
                string file;
                if (Load(call, out file).Any(u => ((string)u["userName"] == nameOrEmail || (string)u["email"] == nameOrEmail)
                    && (string)u["password"] == (string)call.Body["password"]))
                {
                    return Status("SUCCESS", "登录成功");
                }
            }
            return Status("FAILURE", "用户名或密码错误");
        }
    }
}
