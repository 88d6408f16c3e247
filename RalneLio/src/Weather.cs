/*
 * Holds one city's weather as raw JSON pieces, which WeatherAsyncTask copies from the parsed
 * service reply, plus the fact and forecast publish times as strings.
 */
using System;
using System.Json;

namespace RalneLio
{
    public class Weather
    {
        public JsonArray timeInfo;
        public JsonObject cityInfo;
        public JsonObject weatherFactInfo;
        public JsonArray weatherForecastInfo;
        public JsonArray indexInfo;
        public JsonArray warningInfo;
        public JsonArray adInfo;
        public JsonObject weatherText;
        public String factTime;             //实况发布时间,格式:yyyyMMddHHmmss
        public String forecastTime;         //预报发布时间,格式:yyyyMMddHHmmss

    }

}
