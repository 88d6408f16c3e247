/*
 * Carries one weather warning signal as display-ready strings: an identity, the province, city and
 * county it covers, the type and level each as an icon plus a name, and the release time and text.
 */
namespace Weather.Mobile.Models
{
    /// <summary>
    /// 天气预警信号
    /// </summary>
    public class WeatherWarning
    {
        /// <summary>
        /// 预警id
        /// </summary>
        public string Identity
        {
            get;
            set;
        }


        /// <summary>
        /// The three location levels are separate strings; nothing here checks that they are filled
        /// or agree with each other.
        /// </summary>
        public string Province
        {
            get;
            set;
        }

        public string City
        {
            get;
            set;
        }

        public string County
        {
            get;
            set;
        }

        /// <summary>
        /// 类型图标
        /// </summary>
        public string TypeIcon
        {
            get;
            set;
        }

        /// <summary>
        /// 类型名称
        /// </summary>
        public string TypeName
        {
            get;
            set;
        }

        /// <summary>
        /// 预警级别
        /// </summary>
        public string LevelIcon
        {
            get;
            set;
        }

        public string LevelName
        {
            get;
            set;
        }

        /// <summary>
        /// Kept as text, so ordering or date arithmetic requires the caller to parse it first.
        /// </summary>
        public string ReleaseTime
        {
            get;
            set;
        }

        public string ReleaseContent
        {
            get;
            set;
        }

        public string EarlyName
        {
            get;
            set;
        }

        public string EarlyPicNum
        {
            get;
            set;
        }
    }
}
