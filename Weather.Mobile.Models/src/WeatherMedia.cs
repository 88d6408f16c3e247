/*
 * Groups a city with lists of radar pictures at city, region and country scale, a list of cloud
 * pictures, a video page URI and a news collection; it has only plain properties and no logic.
 */
using System.Collections.Generic;

namespace Weather.Mobile.Models
{
    public class WeatherMedia
    {
        public WeatherCity City { set; get; }
        public List<WeatherTrendPicture> WeatherCityRadarPictures { set; get; }
        public List<WeatherTrendPicture> WeatherRegionRadarPictures { set; get; }
        public List<WeatherTrendPicture> WeatherCountryRadarPictures { set; get; }
        public List<WeatherTrendPicture> WeatherCloudPictures { set; get; }
        public string VideoPageUri { set; get; }
        public NewsCollections News { set; get; }
    }
}
