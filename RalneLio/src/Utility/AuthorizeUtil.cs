/*
 * Decides whether the app key's authorization has lapsed, checking a cached expiration date in
 * application settings before asking the licensing service. isExpires reads the cached value
 * through getExpiration. If that value parses as a zh-CN date later than now, no network call is
 * made. Otherwise oauthWeather sends an encrypted request, and on a SUCCESS reply saveExpiration
 * stores the new expiration, so later calls can skip the service until that date passes.
 */
using System;
using System.IO.IsolatedStorage;
using System.Globalization;
using System.Json;
using System.Threading.Tasks;

namespace RalneLio.Utility
{
    /// <summary>
    /// description:授权工具类,用来判断授权文件是否过期
    /// </summary>
    public class AuthorizeUtil
    {

        /// <summary>
        /// 存储authorize的有效期的键
        /// </summary>
        private static readonly String EXPIRATION = "expiration";

        /// <summary>
        /// 解析Authorize.dat文件中的有效时间，并与当前系统日期对比，
        /// true：授权文件已过期，false：授权文件未过期
        /// </summary>
        /// <param name="appKey"></param>
        /// <returns></returns>
        public async static Task<bool> isExpires(String appKey)
        {
            if (String.IsNullOrWhiteSpace(appKey))
            {
                throw new ArgumentNullException("appKey不能为空");
            }
            try
            {
                // A missing, unparsable or unreadable cached date does not end the call; control
                // falls through to the service check.
                String exp = getExpiration();
                if (!String.IsNullOrWhiteSpace(exp))
                {
                    DateTime dtExp = DateTime.Parse(exp, new CultureInfo("zh-CN"));
                    // Only an expiration strictly later than now counts as valid; an equal or
                    // earlier date goes on to the service.
                    if (DateTime.Compare(dtExp, DateTime.Now) > 0)
                    {
                        return false;
                    }
                }
            }
            catch (Exception e)
            {
            }
            // The result is negated: a successful authorization means not expired (false), and any
            // service failure means expired (true).
            return !(await oauthWeather(appKey));
        }

        private static async Task<bool> oauthWeather(String appKey)
        {
            if (String.IsNullOrWhiteSpace(appKey))
            {
                return false;
            }
            try
            {
                // The key goes into the request template, which is UTF-8 encoded and encrypted
                // with DecStr; the reply is decrypted with DecStr in the same way.
                String json = Constants.STR_AUTHORIZE.Replace("#APPKEY", appKey);
                byte[] arr = json.ToByteArrayByUTF8Format();
                byte[] tt = DecStr.encrypt(arr);
                byte[] data = await WebHelper.GetData(Constants.AUTHORIZE_URL, tt, false);
                byte[] tt3 = data;
                byte[] tt2 = DecStr.decrypt(tt3);
                String str = tt2.ToStringByUTF8Format();
                JsonValue obj = JsonValue.Parse(str);
                JsonValue status = obj["status"];
                // Only the exact status "SUCCESS" counts; any other status, parse error or missing
                // field returns false.
                if ("SUCCESS" == ((String)status))
                {
                    JsonValue exp = obj["data"]["expiration"];
                    // The date is saved before returning true, so the next isExpires call can use
                    // the cache instead of the network.
                    saveExpiration((String)exp);
                    return true;
                }
            }
            catch (Exception e1)
            {
            }
            return false;
        }

        private static void saveExpiration(String expiration)
        {
            var isolatedStorage = IsolatedStorageSettings.ApplicationSettings;
            // Existing keys are overwritten in place, because Add on a key that is already present
            // throws.
            if (isolatedStorage.Contains(EXPIRATION))
            {
                isolatedStorage[EXPIRATION] = expiration;
                return;
            }
            isolatedStorage.Add(EXPIRATION, expiration);
        }

        private static String getExpiration()
        { 
            var isolatedStorage = IsolatedStorageSettings.ApplicationSettings;
            if (isolatedStorage.Contains(EXPIRATION))
            {
                return isolatedStorage[EXPIRATION].ToString();
            }
            // An empty string makes isExpires go straight to the licensing service.
            return string.Empty;
        }
    }
}
