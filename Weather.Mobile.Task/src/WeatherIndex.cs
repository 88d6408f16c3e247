namespace Weather.Mobile.Task
{
    /// <summary>
    /// Represent a weather index.
    /// </summary>
    public class WeatherIndex
    {
        /// <summary>
        /// Abbreviation
        /// </summary>
        public string Abbreviation { get; set; }

        /// <summary>
        /// Index name.
        /// </summary>
        public string Name { get; set; }
        
        /// <summary>
        /// Broadcast name.
        /// </summary>
        public string BrandName { get; set; }
        
        /// <summary>
        /// Index level for today.
        /// </summary>
        public string LevelForToday { get; set; }

        /// <summary>
        /// Description of index for today.
        /// </summary>
        public string DescriptionForToday { get; set; }
        
        /// <summary>
        /// Index level for tomorrow.
        /// </summary>
        public string LevelForTomorrow { get; set; }
        
        /// <summary>
        /// Description of index for tomorrow.
        /// </summary>
        public string DescriptionForTomorrow { get; set; }
        
        /// <summary>
        /// Index level for the day acquired.
        /// </summary>
        public string LevelForAcquired { get; set; }

        /// <summary>
        /// Description of index for the day acquired.
        /// </summary>
        public string DescriptionForAcquired { get; set; }        
    }
}
