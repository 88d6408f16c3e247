using System;
using System.Json;
using System.Threading.Tasks;
using RalneLio;

namespace Weather.Mobile.Models
{
    /// <summary>
    /// One day's almanac entry; the values are filled from the single-letter keys "a" to "l" of the
    /// almanac response.
    /// </summary>
    public class Almanac
    {
        /// <summary>
        /// 日期字符串，格式如 2013.8.29
        /// </summary>
        public string DateString { get; set; }
        /// <summary>
        /// 星期，如 Thursday
        /// </summary>
        public string Week { get; set; }
        /// <summary>
        /// 农历日期
        /// </summary>
        public string Nl { get; set; }
        /// <summary>
        /// 干支
        /// </summary>
        public string Tgdz { get; set; }
        /// <summary>
        /// 生肖
        /// </summary>
        public string Sx { get; set; }
        /// <summary>
        /// 今日宜
        /// </summary>
        public string Appropriate { get; set; }
        /// <summary>
        /// 今日忌
        /// </summary>
        public string Quit { get; set; }
        /// <summary>
        /// 相冲
        /// </summary>
        public string Crash { get; set; }
        /// <summary>
        /// 今日吉神
        /// </summary>
        public string Jsyq { get; set; }
        /// <summary>
        /// 今日凶神
        /// </summary>
        public string Xsyq { get; set; }
        /// <summary>
        /// 彭祖百忌
        /// </summary>
        public string Tsfw { get; set; }
        /// <summary>
        /// 增加今日避讳，如 “余事勿取”
        /// </summary>
        public string Pzbj { get; set; }
        /// <summary>
        /// 星宿名称 如：井水犴
        /// </summary>
        public string XxName { get; set; }
        /// <summary>
        /// 星宿描述 如：星宿日：井水犴
        /// </summary>
        public string XxDescription { get; set; }

        /// <summary>
        /// 根据日获取万年历
        /// </summary>
        /// <param name="year"></param>
        /// <param name="monnth"></param>
        /// <param name="day"></param>
        /// <returns></returns>
        public static async Task<Almanac> GetAlmanacInfo(int year, int monnth, int day)
        {
            // Any failure in the request, parse or key access returns null, so callers test for
            // null rather than catch.
            var task = new AlmanacAsyncTask();
            try
            {
                String response = await task.GetAlmanac(year.ToString(), monnth.ToString(), day.ToString());
                JsonValue val = JsonValue.Parse(response);
                if (val == null)
                    return null;

                // DateString and Week are not filled here and stay null unless set by the caller.
                return new Almanac
                {
                    Nl = (string)val["a"],
                    Tgdz = (string)val["b"],
                    Sx = (string)val["c"],
                    Appropriate = (string)val["d"],
                    Quit = (string)val["e"],
                    Crash = (string)val["f"],
                    Jsyq = (string)val["g"],
                    Xsyq = (string)val["h"],
                    Tsfw = (string)val["i"],
                    Pzbj = (string)val["j"],
                    XxName = (string)val["k"],
                    XxDescription = (string)val["l"]
                };
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
