/*
 * One radar or satellite frame: image name, display time text and a composed file path.
 */
namespace Weather.Mobile.Models
{
    public class WeatherTrendPicture
    {
        public string PicName
        {
            get;
            set;
        }

        public string Time
        {
            get;
            set;
        }

        public string FilePath
        {
            get;
            set;
        }
    }
}
