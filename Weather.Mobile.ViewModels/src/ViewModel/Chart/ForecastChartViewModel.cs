/*
 * Turns a list of daily forecasts and a live time string into data for a day/night temperature
 * trend chart. Parsing and scaling run from the constructor through PropertyChange into
 * ChangeDaytimeTemperatureChart. That method fills the notifying properties a view binds to: the
 * parsed day and night temperatures, one date label per plotted day, the shared Y axis values and
 * the two point collections. Axis and point arithmetic is delegated to ChartHelper. Both series
 * are scaled over the union of their values, so day and night points share one axis.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewModel.Chart {
    /// <summary>
    /// 趋势图
    /// </summary>
    [DataContract]
    public class ForecastChartViewModel : ViewModelBase {
        /// <summary>
        /// 实况时间
        /// </summary>
        [DataMember]
        public readonly string LiveTime;

        /// <summary>
        /// 预报数据
        /// </summary>
        [DataMember]
        public readonly List<WeatherForecast> Forecasts;

        /// <summary>
        /// 构造函数
        /// </summary>
        public ForecastChartViewModel() { }

        /// <summary>
        /// 构造函数
        /// </summary>
        public ForecastChartViewModel(List<WeatherForecast> forecasts, string liveTime) {
            this.Forecasts = forecasts;
            this.LiveTime = liveTime;
            // Runs only after both fields are assigned, because the chart step reads Forecasts and
            // LiveTime.
            this.PropertyChange();
        }

        /// <summary>
        /// Rebuilds every chart property from Forecasts and LiveTime; with null Forecasts it leaves
        /// them all unchanged.
        /// </summary>
        public void PropertyChange() {
            if (this.Forecasts == null)
                return;
            this.ChangeDaytimeTemperatureChart();
        }

        bool _isDay;
        [DataMember]
        public bool IsDay {
            get { return _isDay; }
            set {
                _isDay = value;
                this.OnPropertyChanged("IsDay");
            }
        }

        ObservableCollection<int> _forecastYTemperatures;
        [DataMember]
        public ObservableCollection<int> ForecastYTemperatures {
            get { return _forecastYTemperatures; }
            set {
                _forecastYTemperatures = value;
                this.OnPropertyChanged("ForecastYTemperatures");
            }
        }

        List<int> _daytimeTemperatures;
        [DataMember]
        public List<int> DaytimeTemperatures {
            get { return _daytimeTemperatures; }
            set {
                _daytimeTemperatures = value;
                this.OnPropertyChanged("DaytimeTemperatures");
            }
        }

        List<int> _nightTemperatures;
        [DataMember]
        public List<int> NightTemperatures {
            get { return _nightTemperatures; }
            set {
                _nightTemperatures = value;
                this.OnPropertyChanged("NightTemperatures");
            }
        }

        /// <summary>
        /// Each read of DaytimeTemperaturePoints returns a fresh copy of the stored points.
        /// Changing the returned collection does not alter the stored one; only the setter replaces
        /// it.
        /// </summary>
        PointCollection _daytimeTemperaturePoints;
        [DataMember]
        public PointCollection DaytimeTemperaturePoints {
            get {
                var points = new PointCollection();
                if (_daytimeTemperaturePoints != null)
                    foreach (var item in _daytimeTemperaturePoints)
                        points.Add(item);
                return points;
            }
            set {
                _daytimeTemperaturePoints = value;
                this.OnPropertyChanged("DaytimeTemperaturePoints");
            }
        }

        PointCollection _nightTemperaturePoints;
        [DataMember]
        public PointCollection NightTemperaturePoints {
            get {
                var points = new PointCollection();
                if (_nightTemperaturePoints != null)
                    foreach (var item in _nightTemperaturePoints)
                        points.Add(item);
                return points;
            }
            set {
                _nightTemperaturePoints = value;
                this.OnPropertyChanged("NightTemperaturePoints");
            }
        }

        ObservableCollection<string> _forecastPartDays;
        [DataMember]
        public ObservableCollection<string> ForecastPartDays {
            get { return _forecastPartDays; }
            set {
                _forecastPartDays = value;
                this.OnPropertyChanged("ForecastPartDays");
            }
        }

        private void ChangeDaytimeTemperatureChart() {
            // IsDay is false only when the first forecast's daytime value is exactly the empty
            // string. An empty Forecasts list throws here.
            this.IsDay = Forecasts[0].DaytimeTemperature != string.Empty;

            var daytimeTemperature = Forecasts.Select(c => c.DaytimeTemperature).ToList();
            var nightTemperature = Forecasts.Select(c => c.NightTemperature).ToList();

            // Null or empty entries become 0, any other non-integer text throws, and at most the
            // first five forecasts are kept; for "", "25", "27" this gives [0, 25, 27].
            this.DaytimeTemperatures = daytimeTemperature.Select(c => string.IsNullOrEmpty(c) ? 0 : int.Parse(c)).Take(5).ToList();
            this.NightTemperatures = nightTemperature.Select(c => string.IsNullOrEmpty(c) ? 0 : int.Parse(c)).Take(5).ToList();

            // DateTime.Parse throws if LiveTime is null or not a date. Labels use DateTime's
            // default string form, one day apart starting at LiveTime.
            var publishTime = DateTime.Parse(this.LiveTime);
            var dates = new List<string>();
            // One label per plotted day, so the labels line up with the points.
            for (int i = 0; i < this.DaytimeTemperatures.Count; i++) {
                dates.Add(publishTime.ToString());
                publishTime = publishTime.AddDays(1.0);
            }
            this.ForecastPartDays = new ObservableCollection<string>(dates);
            // Union keeps night values first and drops duplicates: night [10, 20] and day [20, 22]
            // give [10, 20, 22] for axis scaling.
            var temperatures = this.NightTemperatures.Union(this.DaytimeTemperatures).ToList();
            int maxValue;
            // Both series are scaled with the same maxValue and yInterval so day and night points
            // share one axis.
            var yInterval = ChartHelper.GetYInterval(temperatures, 4.0, out maxValue);

            this.ForecastYTemperatures = new ObservableCollection<int>(ChartHelper.GetY(temperatures, 4, yInterval, maxValue));

            this.DaytimeTemperaturePoints = ChartHelper.GetPoint(this.DaytimeTemperatures, 4, yInterval, maxValue, 30, 20.0, 70, 30.0);
            this.NightTemperaturePoints = ChartHelper.GetPoint(this.NightTemperatures, 4, yInterval, maxValue, 30, 20.0, 70, 30.0);
        }

        /// <summary>
        /// 获取详细
        /// </summary>
        public ForecastChartDetailViewModel GetDetailViewModel(List<WeatherForecast> forecasts) {
            // Built from the forecasts argument, not this instance's Forecasts, and reuses this
            // instance's LiveTime.
            return new ForecastChartDetailViewModel(forecasts, LiveTime);
        }
    }
}
