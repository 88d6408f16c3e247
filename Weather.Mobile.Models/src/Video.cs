/*
 * Plain string holder for one weather video, filled by WeatherMediaFactory.CreateVideo and sorted
 * there by ReleaseTime.
 */
namespace Weather.Mobile.Models
{
    /// <summary>
    /// 天气视频
    /// </summary>
    public class Video
    {
        public string VideoName { get; set; }
        public string CategoryName { get; set; }
        public string ReleaseTime { get; set; }
        public string FilePath { get; set; }
    }
}
