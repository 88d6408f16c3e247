// Starts the stand-in servers (Server.cs). SERVICES_PORT sets the port on 127.0.0.1 (default
// 8090); SERVICES_DATA the folder that keeps registered users and posted statistics (default a
// folder under XDG_DATA_HOME, ~/.local/share).
using System;
using System.IO;

namespace Services
{
    class Program
    {
        static void Main(string[] args)
        {
            string port = Environment.GetEnvironmentVariable("SERVICES_PORT");
            string data = Environment.GetEnvironmentVariable("SERVICES_DATA");
            if (string.IsNullOrEmpty(data))
            {
                data = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.DoNotVerify), "WeatherServices");
            }
            using (var server = new Server(string.IsNullOrEmpty(port) ? 8090 : int.Parse(port), data))
            {
                Console.WriteLine("Listening on " + server.Url + ", data in " + data + "; set http_proxy=" + server.Url);
                server.WaitForShutdown();
            }
        }
    }
}
