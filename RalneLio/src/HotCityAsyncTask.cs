/*
 * Fetches the hot-city list from a fixed endpoint, decrypts the reply with DecStr and returns it
 * as UTF-8 text, or Constants.ERROR when the reply is null or empty.
 */
using System;
using System.Text;
using System.Threading.Tasks;

namespace RalneLio
{
    public class HotCityAsyncTask
    {

        public async Task<string> GetHotCity()
        {
            string result = "";
            byte[] resultByte = await WebHelper.GetData(Constants.GET_HOTCITY_URL);
            // An empty reply skips decryption, so callers detect failure by comparing with
            // Constants.ERROR, not by testing for an empty string.
            if (resultByte != null && resultByte.Length > 0)
            {
                resultByte = DecStr.decrypt(resultByte);
                result = System.Text.Encoding.UTF8.GetString(resultByte, 0, resultByte.Length);
            }
            else
            {
                result = Constants.ERROR;
            }

            return result;
        }
    }
}
