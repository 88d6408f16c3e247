/*
 * Sends a feedback message: the contact and content go into a JSON object, which is UTF-8 encoded,
 * encrypted with DecStr and POSTed. The reply is decrypted and decoded, and a null or empty reply
 * gives the error marker.
 */
using System.Json;
using System.Text;
using System.Threading.Tasks;
using RalneLio;

namespace Weather.Mobile.Models
{
    public class FeedBack
    {
        private const string FeedBackUrl = "http://api.weather.example/feedback";

        /// <summary>
        /// 发送用户反馈，服务器收下后返回 success
        /// </summary>
        public static async Task<string> Send(string contact, string content)
        {
            string request = new JsonObject { { "contact", contact }, { "content", content } }.ToString();
            byte[] result = await WebHelper.GetData(FeedBackUrl, DecStr.encrypt(Encoding.UTF8.GetBytes(request)));
            // Testing for null first means the Length check cannot throw.
            if (result == null || result.Length == 0)
            {
                return Constants.ERROR;
            }
            result = DecStr.decrypt(result);
            return Encoding.UTF8.GetString(result, 0, result.Length);
        }
    }
}
