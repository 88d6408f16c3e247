/*
 * Fetches one day's almanac page and returns it as text, or Constants.ERROR when the reply is
 * null, empty or any step throws.
 */
using System;
using System.Threading.Tasks;

namespace RalneLio
{
    /// <summary>
    /// 获取万年历（黄历）数据
    /// </summary>
    public class AlmanacAsyncTask
    {
        public async Task<string> GetAlmanac(string year, string month, string day)
        {
            string resultStr = Constants.ERROR;
            try
            {
                byte[] resultByte = await WebHelper.GetData(Constants.GET_ALMANAC_URL + year + "/" + month + "/" + day + ".html");
                if (resultByte != null && resultByte.Length > 0)
                {
                    // Decoding must come before decompression, since the GZip data appears only
                    // once the XOR is undone; decrypt also rewrites the downloaded array in place.
                    resultByte = DecStr.decrypt(resultByte);
                    resultByte = RalneLio.Utility.CompressHelper.DeCompress(resultByte);
                    resultStr = resultByte.ToStringByUTF8Format();
                }
            }
            catch (Exception)
            {
                return resultStr;
            }
            return resultStr;
        }
    }
}
