using System;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 时间信息
    /// </summary>
    public class WeatherTime
    {
        /// <summary>
        /// 阳历日期
        /// </summary>
        public String SolarCalendar { get; set; }

        /// <summary>
        /// 农历日期
        /// </summary>
        public String LunarCalendar { get; set; }

        /// <summary>
        /// 天气预报当日部分黄历宜忌数据，具体数据描述
        /// 宜(105)、忌(89)、福神(68)、财神(46)、喜神(47)、时辰(131)、
        /// 胜神(23)、煞神(22)、凶时(107)、吉时(133)、五行(33)、冲(25)、煞(58)
        /// </summary>
        public String AlmanacInfo { get; set; }

        /// <summary>
        /// 星期
        /// </summary>
        public String Week { get; set; }

        /// <summary>
        /// 当地时区
        /// </summary>
        public String Timezone { get; set; }

        /// <summary>
        /// 二十四节气
        /// </summary>
        public String SolarTerms { get; set; }

        /// <summary>
        /// 节日
        /// </summary>
        public String Festival { get; set; }

        /// <summary>
        /// 农历统计
        /// </summary>
        public String LunarStatement { get; set; }

        /// <summary>
        /// 农历日期
        /// </summary>
        public String LunarDay { get; set; }

        /// <summary>
        /// 生肖
        /// </summary>
        public String Zodiac { get; set; }

        /// <summary>
        /// 黄历宜忌
        /// </summary>
        public String AlmanacTaboo { get; set; }

        /// <summary>
        /// 星座
        /// </summary>
        public String Constellation { get; set; }

        /// <summary>
        /// 尾号
        /// </summary>
        public String CarLimitNum { get; set; }
    }

    /// <summary>
    /// 黄历宜忌
    /// </summary>
    public class Almanac
    {
        /// <summary>
        /// Almanac fields for one date, kept as plain strings.
        /// </summary>
        public String DateString { get; set; }
        public String Week { get; set; }
        public String Nl { get; set; }
        public String Tgdz { get; set; }
        public String Sx { get; set; }
        public String Appropriate { get; set; }
        public String Quit { get; set; }
        public String Crash { get; set; }
        public String Jsyq { get; set; }
        public String Xsyq { get; set; }
        public String Tsfw { get; set; }
        public String Pzbj { get; set; }
        public String XxName { get; set; }
        public String XxDescription { get; set; }
    }
}
