/*
 * Groups raw JSON objects for a city and its radar, satellite imagery and video data.
 */
using System.Json;

namespace RalneLio
{
    public class WeatherMedia
    {
        public JsonObject cityInfo;
        public JsonObject radarInfo;
        public JsonObject satelliteImageryInfo;
        public JsonObject videoInfo;
    }

}
