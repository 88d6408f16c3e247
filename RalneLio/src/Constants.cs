/*
 * Service addresses, request templates and code tables of the library. Requests are JSON
 * templates whose #TOKENS the callers replace; "method" tells apart requests posted to one URL.
 * The tables map the weather service's codes to names, keyed by language.
 */
namespace RalneLio
{
    /// <summary>
    /// Holds only static readonly strings, which the RalneLio classes read directly: for example,
    /// DecStr takes KEY, and AlmanacAsyncTask takes GET_ALMANAC_URL and ERROR.
    /// </summary>
    public class Constants
    {
        /// <summary>
        /// A sentinel result, not an exception: AlmanacAsyncTask.GetAlmanac returns it when no data
        /// arrives or decoding fails, so its callers must compare the result with this value before
        /// using it as content.
        /// </summary>
        public static readonly string ERROR = "error";

        /// <summary>
        /// XOR key for DecStr, applied as its UTF-8 bytes repeated over the data. The same key both
        /// encodes and decodes, so replies made with another key come out scrambled and then fail
        /// to decompress.
        /// </summary>
        public static readonly string KEY = "<encryption-key>";

        #region URL
        /// <summary>
        /// GET_WEATHER_URL + "zh_cn/" + cityId + ".html"
        /// </summary>
        public static readonly string GET_WEATHER_URL = "http://data.weather.example/weather/";
        /// <summary>
        /// Media base URL; like GET_WEATHER_URL, it ends with a slash for the path appended after
        /// it.
        /// </summary>
        public static readonly string GET_WEATHERMEDIA_URL = "http://data.weather.example/media/";
        /// <summary>
        /// A complete page address, used with no path added, unlike the base URLs above it that end
        /// with a slash.
        /// </summary>
        public static readonly string GET_HOTCITY_URL = "http://data.weather.example/hotcity.html";
        /// <summary>
        /// Has no trailing slash, so nothing is appended to it.
        /// </summary>
        public static readonly string GET_MetaData_URL = "http://api.weather.example/metaData";
        /// <summary>
        /// UUID与升级检查共用
        /// </summary>
        public static readonly string HTTP_HOST = "http://api.weather.example/";
        /// <summary>
        /// 登录与注册共用
        /// </summary>
        public static readonly string Login_URL = "http://api.weather.example/user";
        public static readonly string AUTHORIZE_URL = "http://oauth.weather.example/authorize";
        /// <summary>
        /// GET_ALMANAC_URL + "2014/7/1.html"
        /// </summary>
        public static readonly string GET_ALMANAC_URL = "http://data.weather.example/almanac/";
        #endregion

        #region request
        /// <summary>
        /// Has no tokens and can be posted unchanged; it shares HTTP_HOST with the upgrade request,
        /// so the method value is what tells the two apart.
        /// </summary>
        public static readonly string STR_UUID = "{\"method\":\"uuid\"}";
        /// <summary>
        /// Each #TOKEN in these templates sits inside JSON string quotes, so a substituted value
        /// containing a quote or backslash has to be escaped first, or the body stops being valid
        /// JSON.
        /// </summary>
        public static readonly string STR_AUTHORIZE = "{\"method\":\"authorize\",\"appKey\":\"#APPKEY\"}";
        /// <summary>
        /// Has five tokens; a token left unreplaced is posted literally, for example
        /// "userId":"#USERID".
        /// </summary>
        public static readonly string STR_UPGRADE = "{\"method\":\"upgrade\",\"mobileVersion\":\"#MOBILEVERSION\",\"userId\":\"#USERID\",\"softwareVersion\":\"#SOFTWAREVERSION\",\"deviceType\":\"#DEVICETYPE\",\"versionType\":\"#VERSIONTYPE\"}";
        /// <summary>
        /// Login and registration both go to Login_URL and differ only in the method field; login
        /// takes one #NAMEOREMAIL value, where register has separate #USERNAME and #EMAIL tokens.
        /// </summary>
        public static readonly string STR_LOGIN = "{\"method\":\"login\",\"userId\":\"#USERID\",\"nameOrEmail\":\"#NAMEOREMAIL\",\"password\":\"#PASSWORD\",\"userType\":\"#USERTYPE\"}";
        /// <summary>
        /// Shares #USERID and #PASSWORD with STR_LOGIN, so both bodies can be filled from the same
        /// user id and password values.
        /// </summary>
        public static readonly string STR_REGISTER = "{\"method\":\"register\",\"userId\":\"#USERID\",\"userName\":\"#USERNAME\",\"password\":\"#PASSWORD\",\"email\":\"#EMAIL\"}";
        #endregion

        /// <summary>
        /// 默认元数据(版本0),顶层与profile中均有版本信息
        /// </summary>
        public static readonly string METADATA_JSON = "{\"version\":\"0\",\"software_version\":\"\",\"os_version\":\"\",\"profile\":{\"version\":\"0\",\"softwareVersion\":\"\",\"osVersion\":\"\"}}";

        #region code tables
        /// <summary>
        /// 天气现象编码
        /// </summary>
        public static readonly string WEATHER = "{\"zh_cn\":{\"00\":\"晴\",\"01\":\"多云\",\"02\":\"阴\",\"03\":\"阵雨\",\"04\":\"雷阵雨\",\"05\":\"雷阵雨伴有冰雹\",\"06\":\"雨夹雪\",\"07\":\"小雨\",\"08\":\"中雨\",\"09\":\"大雨\","
            + "\"10\":\"暴雨\",\"11\":\"大暴雨\",\"12\":\"特大暴雨\",\"13\":\"阵雪\",\"14\":\"小雪\",\"15\":\"中雪\",\"16\":\"大雪\",\"17\":\"暴雪\",\"18\":\"雾\",\"19\":\"冻雨\","
            + "\"20\":\"沙尘暴\",\"21\":\"小到中雨\",\"22\":\"中到大雨\",\"23\":\"大到暴雨\",\"24\":\"暴雨到大暴雨\",\"25\":\"大暴雨到特大暴雨\",\"26\":\"小到中雪\",\"27\":\"中到大雪\",\"28\":\"大到暴雪\",\"29\":\"浮尘\","
            + "\"30\":\"扬沙\",\"31\":\"强沙尘暴\",\"32\":\"浓雾\",\"33\":\"雪\",\"49\":\"强浓雾\",\"53\":\"霾\",\"54\":\"中度霾\",\"55\":\"重度霾\",\"56\":\"严重霾\",\"57\":\"大雾\",\"58\":\"特强浓雾\",\"99\":\"无\",\"301\":\"雨\",\"302\":\"雪\"},"
            + "\"en\":{\"00\":\"Sunny\",\"01\":\"Cloudy\",\"02\":\"Overcast\",\"03\":\"Shower\",\"04\":\"Thundershower\",\"05\":\"Thundershower with hail\",\"06\":\"Sleet\",\"07\":\"Light rain\",\"08\":\"Moderate rain\",\"09\":\"Heavy rain\","
            + "\"10\":\"Storm\",\"11\":\"Heavy storm\",\"12\":\"Severe storm\",\"13\":\"Snow flurry\",\"14\":\"Light snow\",\"15\":\"Moderate snow\",\"16\":\"Heavy snow\",\"17\":\"Snowstorm\",\"18\":\"Foggy\",\"19\":\"Ice rain\","
            + "\"20\":\"Duststorm\",\"21\":\"Light to moderate rain\",\"22\":\"Moderate to heavy rain\",\"23\":\"Heavy rain to storm\",\"24\":\"Storm to heavy storm\",\"25\":\"Heavy to severe storm\",\"26\":\"Light to moderate snow\",\"27\":\"Moderate to heavy snow\",\"28\":\"Heavy snow to snowstorm\",\"29\":\"Dust\","
            + "\"30\":\"Sand\",\"31\":\"Sandstorm\",\"32\":\"Dense fog\",\"33\":\"Snow\",\"49\":\"Heavy dense fog\",\"53\":\"Haze\",\"54\":\"Moderate haze\",\"55\":\"Heavy haze\",\"56\":\"Severe haze\",\"57\":\"Dense fog\",\"58\":\"Extra heavy dense fog\",\"99\":\"Unknown\",\"301\":\"Rain\",\"302\":\"Snow\"}}";

        /// <summary>
        /// 风力编码
        /// </summary>
        public static readonly string WIND_FORCE = "{\"zh_cn\":{\"0\":\"微风\",\"1\":\"3-4级\",\"2\":\"4-5级\",\"3\":\"5-6级\",\"4\":\"6-7级\",\"5\":\"7-8级\",\"6\":\"8-9级\",\"7\":\"9-10级\",\"8\":\"10-11级\",\"9\":\"11-12级\"},"
            + "\"en\":{\"0\":\"Breeze\",\"1\":\"Force 3-4\",\"2\":\"Force 4-5\",\"3\":\"Force 5-6\",\"4\":\"Force 6-7\",\"5\":\"Force 7-8\",\"6\":\"Force 8-9\",\"7\":\"Force 9-10\",\"8\":\"Force 10-11\",\"9\":\"Force 11-12\"}}";

        /// <summary>
        /// 风向编码
        /// </summary>
        public static readonly string WIND_DIRECTION = "{\"zh_cn\":{\"0\":\"无持续风向\",\"1\":\"东北风\",\"2\":\"东风\",\"3\":\"东南风\",\"4\":\"南风\",\"5\":\"西南风\",\"6\":\"西风\",\"7\":\"西北风\",\"8\":\"北风\",\"9\":\"旋转风\"},"
            + "\"en\":{\"0\":\"No wind\",\"1\":\"Northeast\",\"2\":\"East\",\"3\":\"Southeast\",\"4\":\"South\",\"5\":\"Southwest\",\"6\":\"West\",\"7\":\"Northwest\",\"8\":\"North\",\"9\":\"Whirl wind\"}}";
        #endregion
    }
}
