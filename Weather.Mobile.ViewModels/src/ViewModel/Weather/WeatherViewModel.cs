/*
 * Serves as the top-level weather model for one city. PropertyChange fetches a Weather object for
 * CityNum through WeatherFactory. When that object has live data, PropertyChange replaces the
 * live, index, chart and warning child view models with ones built from it. The constructor fills
 * every child with an empty instance so bindings have targets before the first load.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using System.Windows.Controls;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Chart;

namespace Weather.Mobile.ViewModels.ViewModel.Weather
{
    /// <summary>
    /// KnownType entries let the data contract serializer recognise these concrete types when they
    /// appear inside the serialized graph.
    /// </summary>
    [DataContract]
    [KnownType(typeof(string))]
    [KnownType(typeof(WeatherWarning))]
    [KnownType(typeof(IndexBlockViewEntity))]
    [KnownType(typeof(ForecastViewEntity))]
    public class WeatherViewModel : WeatherViewModelBase
    {
        private LiveViewModel _live;
        private IndexViewModel _index;
        private LiveChartViewModel _liveChart;
        private ForecastChartViewModel _forecastChart;
        private WarningViewModel _warning;

        [DataMember]
        public Models.Weather Weather { get; set; }

        [DataMember]
        public LiveViewModel Live
        {
            get { return _live; }
            set
            {
                _live = value;
                OnPropertyChanged("Live");
            }
        }

        [DataMember]
        public IndexViewModel Index
        {
            get { return _index; }
            set
            {
                _index = value;
                OnPropertyChanged("Index");
            }
        }

        [DataMember]
        public LiveChartViewModel LiveChart
        {
            get { return _liveChart; }
            set
            {
                _liveChart = value;
                OnPropertyChanged("LiveChart");
            }
        }

        [DataMember]
        public ForecastChartViewModel ForecastChart
        {
            get { return _forecastChart; }
            set
            {
                _forecastChart = value;
                OnPropertyChanged("ForecastChart");
            }
        }

        [DataMember]
        public WarningViewModel Warning
        {
            get { return _warning; }
            set
            {
                _warning = value;
                OnPropertyChanged("Warning");
            }
        }

        public WeatherViewModel()
        {
            Live = new LiveViewModel();
            Index = new IndexViewModel();
            LiveChart = new LiveChartViewModel();
            ForecastChart = new ForecastChartViewModel();
            Warning = new WarningViewModel();
        }

        public override async Task<bool> PropertyChange()
        {
            // Awaited before any state changes, so a result without live data leaves the existing
            // children untouched.
            var weather = await WeatherFactory.CreateWeather(CityNum);
            // Missing live data is reported as false, and the previously shown weather stays in
            // place.
            if (weather.Live == null)
            {
                return false;
            }

            // Weather is assigned before the children are built, so weather and Weather are the
            // same object from here on. Times must hold at least one entry for the forecast
            // chart's solar-calendar argument.
            Weather = weather;
            Live = new LiveViewModel(Weather.Live, Weather.City, Weather.Times, Weather.Forecasts, Weather.Indexs);
            Index = new IndexViewModel(Weather.Indexs);
            LiveChart = new LiveChartViewModel(Weather.Live);
            ForecastChart = new ForecastChartViewModel(Weather.Forecasts,weather.Times[0].SolarCalendar);
            Warning = new WarningViewModel(Weather.Warnings);
            return true;
        }
    }
}
