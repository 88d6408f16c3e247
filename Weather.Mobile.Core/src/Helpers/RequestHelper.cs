using System.Text;
using System.Threading.Tasks;
using RalneLio;

namespace Weather.Mobile.Core.Helpers
{
    public class RequestHelper
    {
        /// <summary>
        /// GET, the reply as UTF-8 text; null when the request fails.
        /// </summary>
        public static async Task<string> Get(string url)
        {
            byte[] data = await WebHelper.GetData(url);
            return data == null ? null : Encoding.UTF8.GetString(data, 0, data.Length);
        }
    }
}
