namespace Weather.Mobile.Task
{
    /// <summary>
    /// Represent a severe warning.
    /// </summary>
    public class WeatherWarning
    {
        /// <summary>
        /// city identify number
        /// </summary>
        public string Identity { get; set; }
        
        /// <summary>
        /// Province
        /// </summary>
        public string Province { get; set; }
        
        /// <summary>
        /// City
        /// </summary>
        public string City { get; set; }
        
        /// <summary>
        /// County
        /// </summary>
        public string County { get; set; }

        /// <summary>
        /// Type icon
        /// </summary>
        public string TypeIcon { get; set; }
        
        /// <summary>
        /// Type name
        /// </summary>
        public string TypeName { get; set; }
        
        /// <summary>
        /// Level icon
        /// </summary>
        public string LevelIcon { get; set; }
        
        /// <summary>
        /// Level name
        /// </summary>
        public string LevelName { get; set; }

        /// <summary>
        /// Release time
        /// </summary>
        public string ReleaseTime { get; set; }

        /// <summary>
        /// Release content
        /// </summary>
        public string ReleaseContent { get; set; }
        
        /// <summary>
        /// Early level name
        /// </summary>
        public string EarlyName { get; set; }

        /// <summary>
        /// Early level icon url
        /// </summary>
        public string EarlyPicNum { get; set; }
    }
}
