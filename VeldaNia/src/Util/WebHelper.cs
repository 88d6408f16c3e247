/*
 * Fetches a response body as a byte array, either by GET or by POSTing a byte payload. Both
 * overloads create the request, turn on read-stream buffering, await the response and copy its
 * stream into an array sized by the stream's Length.
 */
using System;
using System.Net;
using System.IO;

namespace VeldaNia.Util
{
    class WebHelper
    {
        /// <summary>
        /// 网络请求，需要判断连接是否创建成功
        /// </summary>
        public async static System.Threading.Tasks.Task<byte[]> GetData(string uri)
        {
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;

            // The "as" cast yields null when the created request is not an HttpWebRequest, and
            // that case is raised as ArgumentException.
            if (request == null)
            {
                throw new ArgumentException("创建连接失败，请检查网络连接或URL");
            }

            // Buffering the whole body lets the stream report a Length, which sizes the array
            // below.
            request.AllowReadStreamBuffering = true;
            var webResponse = await request.GetResponseAsync() as HttpWebResponse;

            Stream responseStream = webResponse.GetResponseStream();
            byte[] buffer = new byte[responseStream.Length];
            responseStream.Read(buffer, 0, buffer.Length);

            return buffer;
        }

        /// <summary>
        /// 网络请求，需要判断连接是否创建成功
        /// </summary>
        public async static System.Threading.Tasks.Task<byte[]> GetData(string uri, byte[] data)
        {

            byte[] responseData = null;
            HttpWebRequest request = WebRequest.Create(uri) as HttpWebRequest;

            if (request == null)
            {
                throw new ArgumentException("创建连接失败，请检查网络连接或URL");
            }

            request.Method = "POST";
            request.AllowReadStreamBuffering = true;

            // The payload is written and its stream closed before GetResponseAsync is awaited.
            Stream writeStream = await request.GetRequestStreamAsync();

            writeStream.Write(data, 0, data.Length);

            writeStream.Close();

            var webResponse = await request.GetResponseAsync() as HttpWebResponse;

            // When the response is not an HttpWebResponse, null is returned in place of an array.
            if (webResponse != null)
            {
                Stream responseStream = webResponse.GetResponseStream();
                responseData = new byte[responseStream.Length];
                responseStream.Read(responseData, 0, responseData.Length);
            }

            return responseData;
        }
    }
}
