using System;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// 生活指数
    /// </summary>
    public class WeatherIndex
    {
        /// <summary>
        /// 简写
        /// </summary>
        public String Abbreviation { get; set; }

        /// <summary>
        /// 名称
        /// </summary>
        public String Name { get; set; }

        /// <summary>
        /// 品牌
        /// </summary>
        public String BrandName { get; set; }

        /// <summary>
        /// 今天指数等级
        /// </summary>
        public String LevelForToday { get; set; }

        /// <summary>
        /// 今天指数描述
        /// </summary>
        public String DescriptionForToday { get; set; }

        /// <summary>
        /// 明天指数等级
        /// </summary>
        public String LevelForTomorrow { get; set; }

        /// <summary>
        /// 明天指数描述
        /// </summary>
        public String DescriptionForTomorrow { get; set; }

        /// <summary>
        /// 后天指数等级
        /// </summary>
        public String LevelForAcquired { get; set; }

        /// <summary>
        /// 后天指数描述
        /// </summary>
        public String DescriptionForAcquired { get; set; }
    }
}
