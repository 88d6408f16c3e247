/*
 * Holds calendar details for one day, such as solar and lunar dates, almanac text, week, timezone,
 * festival and zodiac, all as plain strings with no parsing or validation.
 */
namespace Weather.Mobile.Models
{
    public class WeatherTime
    {
        public string SolarCalendar { get; set; }

        public string LunarCalendar { get; set; }

        public string AlmanacInfo { get; set; }

        public string Week { get; set; }

        public string Timezone { get; set; }

        public string SolarTerms { get; set; }

        public string Festival { get; set; }

        public string LunarStatement { get; set; }

        public string LunarDay { get; set; }

        public string Zodiac { get; set; }

        public string AlmanacTaboo { get; set; }

        public string Constellation { get; set; }

        public string CarLimitNum { get; set; }
    }
}
