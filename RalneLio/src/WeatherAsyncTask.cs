/*
 * Fetches weather for one city. It checks the stored app key, maps the language to a URL segment
 * and confirms authorization through AuthorizeUtil.isExpires. It then downloads, decrypts,
 * decompresses and parses the data into a Weather. It returns null when authorization has lapsed;
 * after a download or parse failure it returns a Weather holding only the fields set before the
 * failure.
 */
using RalneLio.Utility;
using System;
using System.Json;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace RalneLio
{
    /// <summary>
    /// 获取天气数据
    /// </summary>
    public class WeatherAsyncTask
    {
        public async Task<Weather> GetWeatherData(String cityId, Language language = Language.ZH_CN)
        {
            string appKey = MetaDataUtil.GetAppKey();
            // This check runs before the try block, so a missing key reaches the caller as an
            // exception instead of a partly filled Weather.
            if (string.IsNullOrWhiteSpace(appKey))
            {
                throw new ArgumentNullException("appKey不能为空,请通过MetaDataUtil.SetAppKey()方法进行设置，此值存储在IsolatedStorageSettings，只需设置一次。");
            }

            String responseText = Constants.ERROR;
            Weather weather = new Weather();
            string lang = "";
            switch (language)
            {
                case Language.EN: lang = "en"; break;
                case Language.ZH_CN: lang = "zh_cn"; break;
                case Language.ZH_TW: lang = "zh_tw"; break;
                // Language values not listed here fall back to zh_cn, the same as the default
                // parameter.
                default: lang = "zh_cn"; break;
            }

            try
            {
                // 1:判断授权文件是否过期
                if (await AuthorizeUtil.isExpires(appKey))
                {
                    return null;
                }

                // For Language.EN the URL is GET_WEATHER_URL + "en/" + cityId + ".html".
                byte[] data = await WebHelper.GetData(Constants.GET_WEATHER_URL + lang + "/" + cityId + ".html");
                if (data != null && data.Length > 0)
                {
                    // The reply is decrypted first and then decompressed; reversing the order
                    // would feed encrypted bytes to the decompressor.
                    data = CompressHelper.DeCompress(DecStr.decrypt(data));
                }
                responseText = data.ToStringByUTF8Format();
                JsonValue jsonParser = JsonValue.Parse(responseText);
                // Each single-letter key maps to one Weather field. The forecast list comes from
                // f.f1, and the two publish times come from l.l7 and f.f0.
                weather.timeInfo = (JsonArray)jsonParser["t"];
                weather.cityInfo = (JsonObject)jsonParser["c"];
                weather.weatherFactInfo = (JsonObject)jsonParser["l"];
                weather.weatherForecastInfo = (JsonArray)jsonParser["f"]["f1"];
                weather.indexInfo = (JsonArray)jsonParser["i"];
                weather.warningInfo = (JsonArray)jsonParser["w"];
                weather.factTime = jsonParser["l"]["l7"].ToString();
                weather.forecastTime = jsonParser["f"]["f0"].ToString();
                weather.weatherText = (JsonObject)jsonParser["r"];
            }
            catch (Exception)
            {
                responseText = Constants.ERROR;
            }
            // After an exception this is the same object, with only the fields assigned before the
            // failure.
            return weather;
        }

    }
}
