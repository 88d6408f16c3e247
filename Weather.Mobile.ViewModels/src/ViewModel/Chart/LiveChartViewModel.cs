/*
 * Turns one live observation record into chart data for four series: temperature, wind power,
 * humidity and precipitation. PropertyChange runs one builder per series. Each builder parses that
 * series' strings and keeps every fourth reading, at indices 0, 4, 8 and so on. It then asks
 * ChartHelper for a Y interval and maximum, Y axis labels and point collections. The series share
 * only the Live record, and each is scaled on its own axis. Only the temperature builder makes the
 * hour labels, which count back from the release time rounded down to the hour. Precipitation goes
 * through the double-based ChartHelper variants, and the other series use integers.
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
	[DataContract]
    public class LiveChartViewModel : ViewModelBase{
        /// <summary>
        /// Source record for every series; its ReleaseTime and reading lists are read only inside
        /// PropertyChange.
        /// </summary>
        [DataMember]
        public readonly WeatherLive Live;

        public LiveChartViewModel() { }

		public LiveChartViewModel(WeatherLive live) {
            Live = live;
            PropertyChange();
        }

        /// <summary>
        /// 属性变化
        /// </summary>
        public void PropertyChange() {
            // A null Live leaves every chart property at its earlier value. The four builders read
            // only Live, so their order changes only the order of change notifications.
            if (Live == null)
                return;
		    this.ChangeLiveTemperatureChart();
            this.ChangeLiveWindChart();
            this.DrawLiveHumidityChart();
            this.ChangeLivePrecipitationChart();
        }

        /// <summary>
        /// 实况发布时间
        /// </summary>
		private DateTime PublishHourlyTime {
            get {
                // Parsed again on every read. An unparseable ReleaseTime throws from the
                // temperature builder.
                var date = DateTime.Parse(Live.ReleaseTime);
                // Drops the minutes and seconds; for a release time of 14:37:20 this gives
                // 14:00:00.
                return date.Date.AddHours(date.Hour);
            } 
        }

        #region 温度

        ObservableCollection<int> _liveYTemperatures;
        [DataMember]
        public ObservableCollection<int> LiveYTemperatures {
            get { return _liveYTemperatures; }
            set {
                _liveYTemperatures = value;
                this.OnPropertyChanged("LiveYTemperatures");
            }
        }

        List<int> _liveTemperatures;
        [DataMember]
        public List<int> LiveTemperatures {
            get { return _liveTemperatures; }
            set {
                _liveTemperatures = value;
                this.OnPropertyChanged("LiveTemperatures");
            }
        }

        /// <summary>
        /// The getter returns a new copy of the stored points on each read. Edits to that copy
        /// never reach the stored field; only the setter replaces it.
        /// </summary>
        PointCollection _liveTemperaturePoints;
        [DataMember]
        public PointCollection LiveTemperaturePoints {
            get {
                var points = new PointCollection();
                if (_liveTemperaturePoints != null)
                    foreach (var item in _liveTemperaturePoints)
                        points.Add(item);
                return points;
            }
            set {
                _liveTemperaturePoints = value;
                this.OnPropertyChanged("LiveTemperaturePoints");
            }
        }

        ObservableCollection<string> _livePartHours;
        [DataMember]
        public ObservableCollection<string> LivePartHours {
            get { return _livePartHours; }
            set {
                _livePartHours = value;
                this.OnPropertyChanged("LivePartHours");
            }
        }

        /// <summary>
        /// 实况温度
        /// </summary>
        private void ChangeLiveTemperatureChart() {
            var temperatures = Live.Temperatures.ToList();
            // Every reading is parsed before sampling, so a bad entry anywhere throws, even at an
            // index that would be skipped. With 24 readings, indices 0, 4, 8, 12, 16 and 20 give
            // six values.
            LiveTemperatures = (from c in (from c in temperatures select int.Parse(c)).ToList().Select((c, i) => new { i, c })
                                where c != null && c.i % 4 == 0
                                select c.c).ToList();
			var hourlyTime = PublishHourlyTime;
			// For a 14:00 hourly time, the six labels are 15:00 the previous day, then 19:00,
			// 23:00, 03:00, 07:00 and 11:00. A seventh label for 14:00 itself is added after the
			// loop.
			var hourlyStartTime = hourlyTime.AddHours(-23);
            var times = new List<string>();
			for (int i = 0; i < 6; i++) {
                times.Add(hourlyStartTime.ToString());
                hourlyStartTime = hourlyStartTime.AddHours(4);
            }
            times.Add(PublishHourlyTime.ToString());
            LivePartHours = new ObservableCollection<string>(times);

            int maxValue;
            // The Y interval and maximum come from the sampled temperatures alone, so this axis is
            // independent of the other series.
            var yInterval = ChartHelper.GetYInterval(LiveTemperatures, 4.0, out maxValue);

            LiveYTemperatures = new ObservableCollection<int>(ChartHelper.GetY(LiveTemperatures, 4, yInterval, maxValue));
            LiveTemperaturePoints = ChartHelper.GetPoint(LiveTemperatures, 4, yInterval, maxValue, 30, 20.0, 50, 30.0);
        }

        #endregion

        #region 湿度

        ObservableCollection<string> _livePartHumHours;
        [DataMember]
		public ObservableCollection<string> LivePartHumHours {
			get { return _livePartHumHours; }
			set {
				_livePartHumHours = value;
				this.OnPropertyChanged("LivePartHumHours");
			}
		}
		
        ObservableCollection<int> _liveYHumidities;
        [DataMember]
        public ObservableCollection<int> LiveYHumidities {
            get { return _liveYHumidities; }
            set {
                _liveYHumidities = value;
                this.OnPropertyChanged("LiveYHumidities");
            }
        }
        
        ObservableCollection<int> _liveHumidities;
        [DataMember]
        public ObservableCollection<int> LiveHumidities {
            get { return _liveHumidities; }
            set {
                _liveHumidities = value;
                this.OnPropertyChanged("LiveHumidities");
            }
        }
        
        PointCollection _liveHumidityPoints;
        [DataMember]
        public PointCollection LiveHumidityPoints {
            get {
                var points = new PointCollection();
                if (_liveHumidityPoints != null)
                    foreach (var item in _liveHumidityPoints)
                        points.Add(item);
                return points;
            }
            set {
                _liveHumidityPoints = value;
                this.OnPropertyChanged("LiveHumidityPoints");
            }
        }

        /// <summary>
        /// 绘制湿度图表
        /// </summary>
        private void DrawLiveHumidityChart() {
            var humidities = Live.Humidities.ToList();
            // Sampled the same way as temperature, every fourth reading from index 0.
            // LiveHumidities is assigned after the axis is computed, from the same list.
            var humidity = (from c in (from c in humidities select int.Parse(c)).ToList().Select((c, i) => new { i, c })
                            where c != null && c.i % 4 == 0
                            select c.c).ToList();
            int maxValue;
            var yInterval = ChartHelper.GetYInterval(humidity, 4.0, out maxValue);
            LiveHumidities = new ObservableCollection<int>(humidity);
            LiveYHumidities = new ObservableCollection<int>(ChartHelper.GetY(humidity, 4, yInterval, maxValue));
            LiveHumidityPoints = ChartHelper.GetPoint(humidity, 4, yInterval, maxValue, 30, 20.0, 50, 30.0);
        }
        #endregion

        #region 风雨 雨雪

        /// <summary>
        /// The three wind-power and direction properties start as empty collections. Unlike the
        /// other chart properties, assigning them raises no change notification.
        /// </summary>
        ObservableCollection<int> _liveWindPowerYs = new ObservableCollection<int>(); 
        [DataMember]
        public ObservableCollection<int> LiveWindPowerYs {
            get { return _liveWindPowerYs; }
            set { _liveWindPowerYs = value; }
        }

        List<int> _liveWindPowers = new List<int>();
        [DataMember]
        public List<int> LiveWindPowers {
            get { return _liveWindPowers; }
            set { _liveWindPowers = value; }
        }

        List<string> _liveWindDirections = new List<string>();
        [DataMember]
        public List<string> LiveWindDirections {
            get { return _liveWindDirections; }
            set { _liveWindDirections = value; }
        }
        
        PointCollection _liveWindPoints;
        [DataMember]
        public PointCollection LiveWindPoints {
            get {
                var points = new PointCollection();
                if (_liveWindPoints != null)
                    foreach (var item in _liveWindPoints)
                        points.Add(item);
                return points;
            }
            set {
                _liveWindPoints = value;
                this.OnPropertyChanged("LiveWindPoints");
            }
        }

        /// <summary>
        /// 在图表上绘制风信息
        /// </summary>
        private void ChangeLiveWindChart() {
            var windPowers = Live.WindPowers.ToList();
            var powers = (from c in (from c in windPowers select int.Parse(c)).ToList().Select((c, i) => new { i, c })
                          where c != null && c.i % 4 == 0
                          select c.c).ToList();
            LiveWindPowers = powers;
            var windDirections = Live.WindDirections.ToList();
            // Directions must be integer text: each is parsed to int and turned back to a string,
            // so "07" becomes "7". The sampled indices match the wind powers, so entries line up
            // pairwise.
            this.LiveWindDirections = (from c in (from c in windDirections select int.Parse(c)).ToList().Select((c, i) => new { i, c })
                                       where c != null && c.i % 4 == 0
                                       select c.c.ToString()).ToList();
            int maxValue;
            var yInterval = ChartHelper.GetYInterval(powers, 4.0, out maxValue);
            this.LiveWindPowerYs = new ObservableCollection<int>(ChartHelper.GetY(powers, 4, yInterval, maxValue));
            // Uses LiveWindPowers, which holds the same list as powers, so points and axis come
            // from identical values.
            LiveWindPoints = ChartHelper.GetPoint(LiveWindPowers, 4, yInterval, maxValue, 30, 20.0, 50, 30.0);
        }

		ObservableCollection<string> _liveYPrecipitations;
        [DataMember]
        public ObservableCollection<string> LiveYPrecipitations {
            get { return _liveYPrecipitations; }
            set {
                _liveYPrecipitations = value;
                this.OnPropertyChanged("LiveYPrecipitations");
            }
        }
        
        ObservableCollection<double> _livePrecipitations;
        [DataMember]
        public ObservableCollection<double> LivePrecipitations {
            get { return _livePrecipitations; }
            set {
                _livePrecipitations = value;
                this.OnPropertyChanged("LivePrecipitations");
            }
        }
        
        PointCollection _livePrecipitationPoints;
        [DataMember]
        public PointCollection LivePrecipitationPoints {
            get {
                var points = new PointCollection();
                if (_livePrecipitationPoints != null)
                    foreach (var item in _livePrecipitationPoints)
                        points.Add(item);
                return points;
            }
            set {
                _livePrecipitationPoints = value;
                this.OnPropertyChanged("LivePrecipitationPoints");
            }
        }

        /// <summary>
        /// 在图表中绘制实况降雨量
        /// </summary>
        private void ChangeLivePrecipitationChart() {
            var precipitations = Live.Precipitations.ToList();
            // Readings are parsed as doubles, so values such as "0.5" are accepted. The _d helpers
            // return a double maximum and string axis labels.
            var rains = (from c in (from c in precipitations select Double.Parse(c)).ToList().Select((c, i) => new { i, c })
                         where c != null && c.i % 4 == 0
                         select c.c).ToList();
            double maxValue;
            var yInterval = ChartHelper.GetYInterval_d(rains, 4.0, out maxValue);
            LivePrecipitations = new ObservableCollection<double>(rains);
            LiveYPrecipitations = new ObservableCollection<string>(ChartHelper.GetY_d(rains, 4, yInterval, maxValue));
            // Passes 20 as an integer where the other series pass 20.0, with the same 30, 50 and
            // 30.0 as the temperature and humidity calls.
            LivePrecipitationPoints = ChartHelper.GetPoint_d(rains, 4, yInterval, maxValue, 30, 20, 50, 30.0);
        }

        #endregion

        #region 获取详细实况图表数据

        /// <summary>
        /// 获取详细实况图表
        /// </summary>
        public LiveDetailChartViewModel GetLiveChartDetail(WeatherLive live) {
            // Builds the detail model from the live argument, not from this instance's Live.
            return new LiveDetailChartViewModel(live);
        }
        #endregion
    }
}
