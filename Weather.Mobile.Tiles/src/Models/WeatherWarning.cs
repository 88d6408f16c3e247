using System;

namespace Weather.Mobile.Tiles.Models
{
    /// <summary>
    /// One warning signal. The factory fills every field except EarlyName and EarlyPicNum.
    /// </summary>
    public class WeatherWarning
    {
        /// <summary>
        /// 预警信号ID编号，唯一
        /// </summary>
        public String Identity { get; set; }

        /// <summary>
        /// 预警发布单位省份
        /// </summary>
        public String Province { get; set; }

        /// <summary>
        /// 预警发布单位城市
        /// </summary>
        public String City { get; set; }

        /// <summary>
        /// 预警发布单位区县
        /// </summary>
        public String County { get; set; }

        /// <summary>
        /// 预警信号类型图片名称
        /// </summary>
        public String TypeIcon { get; set; }

        /// <summary>
        /// 预警信号类型名称
        /// </summary>
        public String TypeName { get; set; }

        /// <summary>
        /// 预警信号等级图片名称
        /// </summary>
        public String LevelIcon { get; set; }

        /// <summary>
        /// 预警信号等级名称
        /// </summary>
        public String LevelName { get; set; }

        /// <summary>
        /// 预警发布时间
        /// </summary>
        public String ReleaseTime { get; set; }

        /// <summary>
        /// 预警信号发布内容
        /// </summary>
        public String ReleaseContent { get; set; }

        /// <summary>
        /// 预警早期名称
        /// </summary>
        public String EarlyName { get; set; }

        /// <summary>
        /// 预警早期编号
        /// </summary>
        public String EarlyPicNum { get; set; }
    }
}
