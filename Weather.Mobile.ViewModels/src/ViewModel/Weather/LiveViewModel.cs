/*
 * Turns one city's weather data into bindable display values. The constructor stores the live
 * reading, city, daily times, forecasts and indexes. PropertyChange then copies today's calendar
 * fields and the newest live readings into notifying string properties, and builds a child
 * ForecastViewModel. The string properties raise PropertyChanged only when their value actually
 * changes, while Forecast notifies on every assignment. ConvertTemperature re-reads the latest
 * temperature and asks the existing Forecast to recompute, so it depends on PropertyChange having
 * run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewModel.Weather
{
    /// <summary>
    /// Only members marked DataMember take part in data contract serialization; the three lists
    /// below are not marked, so they are not carried through it.
    /// </summary>
    [DataContract]
    public class LiveViewModel : ViewModelBase
    {
        /// <summary>
        /// Readonly, so only the constructor can set it; its Id is looked up in Models.City.Cities
        /// to get the display name.
        /// </summary>
        [DataMember]
        public readonly WeatherCity City;

        [DataMember]
        public WeatherLive Live;

        /// <summary>
        /// Daily calendar entries; index 0 is treated as today and must exist when PropertyChange
        /// runs.
        /// </summary>
        private readonly List<WeatherTime> _times;

        private readonly List<WeatherForecast> _forecasts;

        private readonly List<WeatherIndex> _indexes;

        private string _releaseTime;
        [DataMember]
        public string ReleaseTime
        {
            get { return _releaseTime; }
            set
            {
                // Compares before assigning so bindings are not notified when the same text is set
                // again; the other string properties follow the same pattern.
                if (_releaseTime != value)
                {
                    _releaseTime = value;
                    OnPropertyChanged("ReleaseTime");
                }
            }
        }

        private string _updateTime;
        [DataMember]
        public string UpdateTime
        {
            get { return _updateTime; }
            set
            {
                if (_updateTime != value)
                {
                    _updateTime = value;
                    OnPropertyChanged("UpdateTime");
                }
            }
        }

        private string _cityName;
        [DataMember]
        public string CityName
        {
            get { return _cityName; }
            set
            {
                if (_cityName != value)
                {
                    _cityName = value;
                    OnPropertyChanged("CityName");
                }
            }
        }

        private string _weatherPhenomenaNumber;
        [DataMember]
        public string WeatherPhenomenaNumber
        {
            get { return _weatherPhenomenaNumber; }
            set
            {
                if (_weatherPhenomenaNumber != value)
                {
                    _weatherPhenomenaNumber = value;
                    OnPropertyChanged("WeatherPhenomenaNumber");
                }
            }
        }

        private string _temperature;
        [DataMember]
        public string Temperature
        {
            get { return _temperature; }
            set
            {
                if (_temperature != value)
                {
                    _temperature = value;
                    OnPropertyChanged("Temperature");
                }
            }
        }

        private string _solarCalendar;
        [DataMember]
        public string SolarCalendar
        {
            get { return _solarCalendar; }
            set
            {
                if (_solarCalendar != value)
                {
                    _solarCalendar = value;
                    OnPropertyChanged("SolarCalendar");
                }
            }
        }

        private string _week;
        [DataMember]
        public string Week
        {
            get { return _week; }
            set
            {
                if (_week != value)
                {
                    _week = value;
                    OnPropertyChanged("Week");
                }
            }
        }

        private string _lunarCalendar;
        [DataMember]
        public string LunarCalendar
        {
            get { return _lunarCalendar; }
            set
            {
                if (_lunarCalendar != value)
                {
                    _lunarCalendar = value;
                    OnPropertyChanged("LunarCalendar");
                }
            }
        }

        private string _solarTerms;
        [DataMember]
        public string SolarTerms
        {
            get { return _solarTerms; }
            set
            {
                if (_solarTerms != value)
                {
                    _solarTerms = value;
                    OnPropertyChanged("SolarTerms");
                }
            }
        }

        private string _humiditiy;
        [DataMember]
        public string Humiditiy
        {
            get { return _humiditiy; }
            set
            {
                if (_humiditiy != value)
                {
                    _humiditiy = value;
                    OnPropertyChanged("Humiditiy");
                }
            }
        }

        private string _windPower;
        [DataMember]
        public string WindPower
        {
            get { return _windPower; }
            set
            {
                if (_windPower != value)
                {
                    _windPower = value;
                    OnPropertyChanged("WindPower");
                }
            }
        }

        private string _windDirection;
        [DataMember]
        public string WindDirection
        {
            get { return _windDirection; }
            set
            {
                if (_windDirection != value)
                {
                    _windDirection = value;
                    OnPropertyChanged("WindDirection");
                }
            }
        }

        private ForecastViewModel _forecast;
        [DataMember]
        public ForecastViewModel Forecast
        {
            get { return _forecast; }
            set
            {
                // Unlike the string properties, this assigns and notifies even when the same
                // instance is set again.
                _forecast = value;
                OnPropertyChanged("Forecast");
            }
        }

        /// <summary>
        /// Leaves all data null, so ConvertTemperature returns at once and PropertyChange cannot
        /// succeed on such an instance.
        /// </summary>
        public LiveViewModel()
        {
        }

        public LiveViewModel(WeatherLive live, WeatherCity city, List<WeatherTime> times, List<WeatherForecast> forecasts, List<WeatherIndex> indexes)
        {
            City = city;
            Live = live;
            _times = times;
            _forecasts = forecasts;
            _indexes = indexes;
            // Derives all display properties immediately, so the passed objects and lists must
            // already be populated.
            PropertyChange();
        }

        //更换数据源重新转换需要的属性
        public void PropertyChange()
        {
            // ChangeLive runs first, and ChangeForecast then replaces Forecast with a fresh child
            // built from the same stored lists and release time.
            ChangeLive();
            ChangeForecast();
        }

        /// <summary>
        /// Refreshes the displayed temperature from the stored live data without rebuilding
        /// anything; Forecast must be non-null, which holds after PropertyChange.
        /// </summary>
        public void ConvertTemperature()
        {
            if (Live == null)
            {
                return;
            }

            // Takes the last element of the temperature series as the current value, or null if
            // the series is empty.
            Temperature = Live.Temperatures.LastOrDefault();
            Forecast.PropertyChange();
        }

        private void ChangeLive()
        {
            //默认取第一个，即是今天的温度
            var today = _times[0];
            // If no city in the list has a matching Id, FirstOrDefault returns null and reading
            // AreaName throws.
            CityName = Models.City.Cities.FirstOrDefault(c => c.Id == City.Id).AreaName;
            // Both times are prefixed with today's solar-calendar text and a space; UpdateTime
            // uses the device clock at conversion time rather than a value from the data.
            ReleaseTime = string.Format("{0} {1}", today.SolarCalendar, Live.ReleaseTime);
            UpdateTime = string.Format("{0} {1}", today.SolarCalendar, DateTime.Now.ToString("HH:mm:ss"));
            // Round-trips the text through DateTime.Parse to reformat it in the current culture's
            // default date-time form; text that cannot be parsed throws FormatException.
            SolarCalendar = DateTime.Parse(today.SolarCalendar).ToString();
            Week = today.Week;
            LunarCalendar = today.LunarCalendar;
            SolarTerms = today.SolarTerms;

            // Each live series is read from its end so the newest reading is shown; an empty
            // series yields null.
            Temperature = Live.Temperatures.LastOrDefault();
            Humiditiy = Live.Humidities.LastOrDefault();
            WindDirection = Live.WindDirections.LastOrDefault();
            WindPower = Live.WindPowers.LastOrDefault();
            WeatherPhenomenaNumber = Live.WeatherPhenomenonNumbers.LastOrDefault();
        }

        private void ChangeForecast()
        {
            // Builds a new child each time instead of updating the old one, so bindings receive a
            // Forecast change notification.
            Forecast = new ForecastViewModel(_forecasts, _times, Live.ReleaseTime);
        }
    }
}
