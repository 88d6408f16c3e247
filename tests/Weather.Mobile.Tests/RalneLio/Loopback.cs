using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace RalneLio.Tests
{
    /// <summary>
    /// Proxies for the app's requests (its hosts stay as written): a closed loopback port, where
    /// nothing answers, or one that answers a single request with the given body.
    /// </summary>
    static class Loopback
    {
        public static IWebProxy Closed()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return new WebProxy("http://127.0.0.1:" + port);
        }

        public static IWebProxy Answer(byte[] body)
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            Task.Run(async () =>
            {
                using (var client = await listener.AcceptTcpClientAsync())
                {
                    var stream = client.GetStream();
                    var reader = new StreamReader(stream);
                    while (!string.IsNullOrEmpty(reader.ReadLine())) { }
                    var head = System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: " + body.Length + "\r\nConnection: close\r\n\r\n");
                    stream.Write(head, 0, head.Length);
                    stream.Write(body, 0, body.Length);
                }
                listener.Stop();
            });
            return new WebProxy("http://127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        }
    }
}
