/*
 * Turns forecast and time lists into a bindable collection of per-day entries. The constructor
 * stores both lists and builds WeekForecasts at once, and PropertyChange rebuilds the collection
 * from the same stored lists. Each entry pairs Forecasts[i] with Times[i], so the two lists must
 * line up day by day.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using System.Windows;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.ViewModels.ViewModel.Weather
{
   [DataContract]
    public class ForecastViewModel : ViewModelBase
    {
        /// <summary>
        /// 预报数据
        /// </summary>        
        [DataMember]
        public readonly List<WeatherForecast> Forecasts;

        /// <summary>
        /// 时间
        /// </summary>
        [DataMember]
        public readonly List<WeatherTime> Times;

        /// <summary>
        /// 预报七天数据
        /// </summary>       
        private ObservableCollection<ForecastViewEntity> _weekForecasts;

        private readonly string _releaseTime;

        public ForecastViewModel(List<WeatherForecast> forecasts, List<WeatherTime> times,string releaseTime)
        {
            Forecasts = forecasts;
            Times = times;
            _releaseTime = releaseTime;
            PropertyChange();
        }


        /// <summary>
        /// 转换
        /// </summary>
        public void PropertyChange()
        {
            ChangeForecastList();
        }

        /// <summary>
        /// 获取要生成的七天预报
        /// </summary>        
        protected void ChangeForecastList()
        {

            // The last forecast is left out, so 8 forecasts give seven entries, days 0 to 6. Times
            // must hold at least Count - 1 items or indexing throws. An empty Forecasts list gives
            // -1, so the loop does not run and the collection ends up empty.
            var forecastLeng = Forecasts.Count - 1;
            var forecasts = new List<ForecastViewEntity>();
            for (var i = 0; i < forecastLeng; i++)
            {
                // Wind falls back from day to night: a null or empty daytime direction or power is
                // replaced by the night value, and each of the two fields is chosen separately.
                forecasts.Add(new ForecastViewEntity
                {
                    DaytimeTemperature = Forecasts[i].DaytimeTemperature,
                    NightTemperature = Forecasts[i].NightTemperature,
                    Week = Times[i].Week,
                    DayWeatherPhenomenaNumber = Forecasts[i].DaytimeWeatherPhenomenonNumber,
                    NightWeatherPhenomenaNumber = Forecasts[i].NightWeatherPhenomenonNumber,
                    SolarCalendar = Times[i].SolarCalendar,
                    WindDirection = string.IsNullOrEmpty(Forecasts[i].DaytimeWindDirectionNumber) ? Forecasts[i].NightWindDirectionNumber : Forecasts[i].DaytimeWindDirectionNumber,
                    WindPower = string.IsNullOrEmpty(Forecasts[i].DaytimeWindPowerNumber) ? Forecasts[i].NightWindPowerNumber : Forecasts[i].DaytimeWindPowerNumber
                });
            }
            // A new collection is assigned rather than the old one being refilled, so the setter
            // notifies bindings once per rebuild.
            WeekForecasts = new ObservableCollection<ForecastViewEntity>(forecasts);
        }


        /// <summary>
        /// 预报七天
        /// </summary>
        [DataMember]
        public ObservableCollection<ForecastViewEntity> WeekForecasts
        {
            get { return _weekForecasts; }
            set
            {
                _weekForecasts = value;
                OnPropertyChanged("WeekForecasts");
            }
        }
    }
}
