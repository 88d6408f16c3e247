/*
 * Holds one life index entry, filled by the factory from fields i1 to i9; the two Acquired
 * properties are set to "" when their source value is null.
 */
namespace Weather.Mobile.Models
{
    public class WeatherIndex
    {
        public string Abbreviation { set; get; }
        public string Name { set; get; }
        public string BrandName { set; get; }
        public string LevelForToday { set; get; }
        public string DescriptionForToday { set; get; }
        public string LevelForTomorrow { set; get; }
        public string DescriptionForTomorrow { set; get; }
        public string LevelForAcquired { set; get; }
        public string DescriptionForAcquired { set; get; }
    }
}
