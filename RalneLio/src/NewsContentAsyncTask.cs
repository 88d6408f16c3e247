/*
 * Downloads one news article by category and id from a fixed news host, decrypts and then
 * decompresses the bytes, and returns the UTF-8 text.
 */
using System;
using System.Threading.Tasks;

namespace RalneLio
{
    public class NewsContentAsyncTask
    {
        public async Task<string> GetNewsContent(string category, string id)
        {
            // Starts as Constants.ERROR, so an empty reply or any exception returns that value
            // unchanged.
            string resultStr = Constants.ERROR;
            try
            {
                // The path is category/id.html, built by plain concatenation of the arguments as
                // given, with no escaping.
                String url = "http://data.newsfeed.example/adinews/" + category + "/" + id + ".html";
                byte[] resultByte = await WebHelper.GetData(url);
                if (resultByte != null && resultByte.Length > 0)
                {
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
