/*
 * Fetches city, radar, satellite imagery and video data for one city in a chosen language.
 * GetWeatherMedia first checks that an app key is stored and not expired. It then downloads a
 * response through WebHelper.GetData, decrypts and decompresses it, and splits the JSON into the
 * four parts of a WeatherMedia object.
 */
namespace RalneLio
{
    using System;
    using System.Json;
    using System.Threading.Tasks;

    public class WeatherMediaAsyncTask
    {
        public async System.Threading.Tasks.Task<WeatherMedia> GetWeatherMedia(string cityId, Language language)
        {
            string appkey = MetaDataUtil.GetAppKey();
            // A null, empty or whitespace app key stops the call before any network access.
            if (string.IsNullOrWhiteSpace(appkey))
            {
                throw new ArgumentNullException("appKey不能为空,调用此方法前,请通过MetaDataUtil.SetAppKey()方法进行设置，此值存储在IsolatedStorageSettings，只需设置一次。");
            }

            string responseText = Constants.ERROR;
            WeatherMedia media = new WeatherMedia();
            string lang = "";
            // Maps the language to the URL path segment, so ZH_TW requests
            // ".../zh_tw/{cityId}.html". Any value outside the enum falls back to zh_cn.
            switch (language)
            {
                case Language.EN:
                    lang = "en";
                    break;
                case Language.ZH_CN:
                    lang = "zh_cn";
                    break;
                case Language.ZH_TW:
                    lang = "zh_tw";
                    break;
                default:
                    lang = "zh_cn";
                    break;
            }
            try
            {

                // An expired key yields null, while every other failure still returns a media
                // object.
                if (await RalneLio.Utility.AuthorizeUtil.isExpires(appkey))
                {
                    return null;
                }

                byte[] responseArray = await WebHelper.GetData(Constants.GET_WEATHERMEDIA_URL + lang + "/" + cityId + ".html");
                // A null or empty download leaves responseText at Constants.ERROR.
                if (responseArray != null && responseArray.Length > 0)
                {
                    // The payload is decrypted first and the result is then decompressed; swapping
                    // the calls would hand encrypted bytes to the decompressor.
                    responseArray = global::RalneLio.Utility.CompressHelper.DeCompress(DecStr.decrypt(responseArray));

                    responseText = responseArray.ToStringByUTF8Format();
                }

                var jsonObjs = JsonValue.Parse(responseText);
                media.cityInfo = (JsonObject)jsonObjs["c"];
                media.radarInfo = (JsonObject)jsonObjs["r"];
                media.satelliteImageryInfo = (JsonObject)jsonObjs["s"];
                media.videoInfo = (JsonObject)jsonObjs["v"];
            }
            catch (Exception)
            {
                responseText = Constants.ERROR;
            }
            return media;
        }
    }
}
