namespace Weather.Mobile.Task
{
    /// <summary>
    /// Represent a time message
    /// </summary>
    public class WeatherTime
    {
        /// <summary>
        /// Solar calendar
        /// </summary>
        public string SolarCalendar { get; set; }
        
        /// <summary>
        /// Lunar calendar
        /// </summary>
        public string LunarCalendar { get; set; }
        
        /// <summary>
        /// Almanac info
        /// </summary>
        public string AlmanacInfo { get; set; }
        
        /// <summary>
        /// Week
        /// </summary>
        public string Week { get; set; }
        
        /// <summary>
        /// Timezone
        /// </summary>
        public string Timezone { get; set; }
        
        /// <summary>
        /// Solar terms
        /// </summary>
        public string SolarTerms { get; set; }
        
        /// <summary>
        /// Festival
        /// </summary>
        public string Festival { get; set; }
        
        /// <summary>
        /// Lunar statement
        /// </summary>
        public string LunarStatement { get; set; }
        
        /// <summary>
        /// Lunar day
        /// </summary>
        public string LunarDay { get; set; }
        
        /// <summary>
        /// Zodiac
        /// </summary>
        public string Zodiac { get; set; }
        
        /// <summary>
        /// Almanac taboo
        /// </summary>
        public string AlmanacTaboo { get; set; }
        
        /// <summary>
        /// Constellation
        /// </summary>
        public string Constellation { get; set; }
        
        /// <summary>
        /// Car limit number
        /// </summary>
        public string CarLimitNum { get; set; }
    }
}
