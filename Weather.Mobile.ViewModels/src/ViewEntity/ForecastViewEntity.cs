using System.Runtime.Serialization;

namespace Weather.Mobile.ViewModels.ViewEntity
{
    [DataContract]
    public class ForecastViewEntity
    {
        /// <summary>
        ///白天的天气现象编码
        /// </summary>        
        [DataMember]
        public string DayWeatherPhenomenaNumber { get; set; }

        /// <summary>
        ///夜间的天气现象编码
        /// </summary>    
        [DataMember]
        public string NightWeatherPhenomenaNumber { get; set; }

        /// <summary>
        /// 日期
        /// </summary>       
        [DataMember]
        public string SolarCalendar { get; set; }

        /// <summary>
        /// 星期
        /// </summary>        
        [DataMember]
        public string Week { get; set; }

        /// <summary>
        /// 白天气温
        /// </summary>            
        [DataMember]
        public string DaytimeTemperature { get; set; }

        /// <summary>
        /// 夜间气温
        /// </summary>
        [DataMember]
        public string NightTemperature { get; set; }

        /// <summary>
        /// 当风向不一致时显示白天或者夜间的风向
        /// </summary>
        [DataMember]
        public string WindDirection { get; set; }

        /// <summary>
        /// 当风力不一致时显示白天或者夜间的风力
        /// </summary>       
        [DataMember]
        public string WindPower { get; set; }

    }
}
