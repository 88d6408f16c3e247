/*
 * Asks the geo service for an address and decrypts the UTF-8 reply.
 */
using System.Text;
using System.Threading.Tasks;
using RalneLio;

namespace Weather.Mobile.Models
{
    public class Geo
    {
        private const string GeoUrl = "http://api.weather.example/geo/";

        /// <summary>
        /// 根据经纬度获取地址，如“北京北京+101010100”，“+”后为城市编号
        /// </summary>
        public async Task<string> GetGps(string longitude, string latitude)
        {
            // Coordinates go into the URL path in the order longitude/latitude, so "116.4" and
            // "39.9" add "116.4/39.9" to the base URL.
            byte[] result = await WebHelper.GetData(GeoUrl + longitude + "/" + latitude);
            if (result == null || result.Length == 0)
            {
                // An empty string means no address was found.
                return "";
            }
            result = DecStr.decrypt(result);
            return Encoding.UTF8.GetString(result, 0, result.Length);
        }
    }
}
