/*
 * Translates pipe-separated weather, wind force and wind direction codes into names. Each public
 * method passes the codes and a JSON lookup table from Constants to parseNum. parseNum loads the
 * table, looks up each code under the language key and rejoins the names with "|".
 */
namespace RalneLio
{
    using System;
    using System.IO;
    using System.Json;
    using System.Text;

    public class WeatherParseUtil
    {
        public static string parseWeather(string numStr, Language language)
        {
            return parseNum(numStr, language, Constants.WEATHER);
        }

        public static string parseWindForce(string numStr, Language language)
        {
            return parseNum(numStr, language, Constants.WIND_FORCE);
        }

        public static string parseWindDirection(string numStr, Language language)
        {
            return parseNum(numStr, language, Constants.WIND_DIRECTION);
        }

        private static string parseNum(string numStr, Language language, string jsonStr)
        {
            // Null or empty input returns Constants.ERROR without loading the table.
            if (numStr == "" || numStr == null)
            {
                return Constants.ERROR;
            }

            // For example, "1|7" splits into two codes, and the output keeps the same count and
            // order.
            string[] nums = numStr.Split('|');
            StringBuilder result = new StringBuilder();
            try
            {
                // The table is parsed again from its JSON string on every call.
                MemoryStream stream = new MemoryStream(jsonStr.ToByteArrayByUTF8Format());

                var table = JsonValue.Load(stream);
                for (int i = 0; i < nums.Length; i++)
                {
                    string name = string.Empty;
                    // Only ZH_CN and EN are looked up; ZH_TW leaves name empty, so every code
                    // yields "null".
                    switch (language)
                    {
                        case Language.ZH_CN:
                            name = (string)table["zh_cn"][nums[i]];
                            break;
                        case Language.EN:
                            name = (string)table["en"][nums[i]];
                            break;
                    }

                    // Blank names are written as "null" so the output keeps one slot per input
                    // code.
                    if (!string.IsNullOrWhiteSpace(name))
                    {
                        result.Append(name);
                    }
                    else
                    {
                        result.Append("null");
                    }

                    // The separator goes only between names, so three codes give two "|".
                    if (i < nums.Length - 1)
                    {
                        result.Append("|");
                    }
                }
                return result.ToString();
            }
            catch (Exception)
            {
                return Constants.ERROR;
            }
        }
    }
}
