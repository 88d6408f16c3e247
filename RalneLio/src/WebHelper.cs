/*
 * Performs HTTP requests and returns the whole response body as a byte array. The one-argument
 * GetData sends a GET, and the three-argument overload first POSTs the given bytes. Both size the
 * buffer from the response stream length, read it in one call and return null when any step
 * throws.
 */
namespace RalneLio
{
    using System;
    using System.IO;
    using System.Net;
    using System.Threading.Tasks;

    public class WebHelper
    {
        public async static Task<byte[]> GetData(string uri)
        {
            byte[] buffer = null;
            try
            {
                HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
                // Buffering the response lets the stream report a Length, which is what the buffer
                // below is sized from.
                request.AllowReadStreamBuffering = true;
                var response = await request.GetResponseAsync();
                HttpWebResponse httpresponse = response as HttpWebResponse;
                using (Stream stream = httpresponse.GetResponseStream())
                {
                    buffer = new byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                }

            }
            catch (Exception)
            {
            }
            return buffer;
        }

        private static void client_DownloadStringCompleted(object sender, DownloadStringCompletedEventArgs e)
        {
            string result = e.Result;
        }
        public async static Task<byte[]> GetData(string uri, byte[] data, bool useZip = false)
        {
       
            byte[] buffer = null;
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;
            request.Method = "POST";
            request.AllowReadStreamBuffering = true;
            try
            {
                // The request body is written and its stream closed before GetResponseAsync sends
                // the request.
                using (var stream = await request.GetRequestStreamAsync())
                {
                    stream.Write(data, 0, data.Length);
                }
                var response = await request.GetResponseAsync();
                HttpWebResponse httpresponse = response as HttpWebResponse;
                // A response that is not an HttpWebResponse leaves the buffer null.
                if (httpresponse != null)
                {
                    using (Stream stream = httpresponse.GetResponseStream())
                    {
                        buffer = new byte[stream.Length];
                        stream.Position = 0;
                        stream.Read(buffer, 0, buffer.Length);
                    }
                }   
            }
            catch (Exception)
            {
            }
            return buffer;
        }
    }
}
