namespace Weather.Mobile.Task
{
    /// <summary>
    /// Represent a city information.
    /// </summary>
    public class WeatherCity
    {
        /// <summary>
        /// Id(ISO ALPHA-3)
        /// </summary>
        public string Id { get; set; }

        /// <summary>
        /// Name(En)
        /// </summary>
        public string EnName { get; set; }

        /// <summary>
        /// Name(Cn)
        /// </summary>
        public string CnName { get; set; }
        
        /// <summary>
        /// City Area Name(En)
        /// </summary>
        public string AreaEnName { get; set; }

        /// <summary>
        /// City Area Name(Cn)
        /// </summary>
        public string AreaCnName { get; set; }
        /// <summary>
        /// Province Name(En)
        /// </summary>
        public string ProvinceEnName { get; set; }

        /// <summary>
        /// Province Name(Cn)
        /// </summary>
        public string ProvinceCnName { get; set; }

        /// <summary>
        /// Country Name(En)
        /// </summary>
        public string CountryEnName { get; set; }

        /// <summary>
        /// Country Name(Cn)
        /// </summary>
        public string CountryCnName { get; set; }
        
        /// <summary>
        /// Level of city.
        /// </summary>
        public string Level { get; set; }

        /// <summary>
        /// AreaCode
        /// </summary>
        public string AreaCode { get; set; }

        /// <summary>
        /// Zip code
        /// </summary>
        public string Zip { get; set; }
        
        /// <summary>
        /// Longitude
        /// </summary>
        public string Longitude { get; set; }

        /// <summary>
        /// Latitude
        /// </summary>
        public string Latitude { get; set; }

        /// <summary>
        /// Altitude
        /// </summary>
        public string Altitude { get; set; }
    }
}
