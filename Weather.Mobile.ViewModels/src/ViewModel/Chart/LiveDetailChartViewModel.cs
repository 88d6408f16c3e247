/*
 * Builds the data for four 24-hour charts (temperature, humidity, precipitation and wind) from the
 * WeatherLive record given to the constructor, which only stores it. Each chart method copies one
 * series from the record, drops its last entry, parses the rest and builds 24 hourly labels ending
 * at the release hour. It then hands the values to ChartHelper for y-axis labels and plot points,
 * always with the same constants 5, 30, 30, 50 and 40. All four methods overwrite the shared
 * LiveDetailHours, so the labels reflect whichever method ran last.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Collections.ObjectModel;
using System.Windows.Media;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewModel.Chart
{
    /// <summary>
    /// Only members marked DataMember are serialized and _live is not one of them, so a
    /// deserialized instance keeps its computed chart data but has no record for the chart methods
    /// to read.
    /// </summary>
    [DataContract]
    public class LiveDetailChartViewModel : ViewModelBase
    {
        #region 字段

        /// <summary>
        /// Source of every series and of ReleaseTime; it is assigned once in the constructor and
        /// never replaced.
        /// </summary>
        private readonly WeatherLive _live;
        #endregion
        #region 折线图

        private ObservableCollection<int> _liveDetailYTemperatures;
        private List<int> _liveDetailTemperatures;
        private PointCollection _liveDetailTemperaturePoints;
        private ObservableCollection<string> _liveDetailHours;
        #endregion
        #region 湿度
        private ObservableCollection<int> _liveDetailYHumidities;//湿度Y轴
        private ObservableCollection<int> _liveDetailHumidities;//湿度数据源
        private PointCollection _liveHumidityDetailPoints;//湿度折线图坐标
        private ObservableCollection<string> _liveHours;
        #endregion
        #region 降水
        private ObservableCollection<string> _liveDetailYPrecipitations;//降水量Y值
        private ObservableCollection<double> _liveDetailPrecipitations;//降水量数据源
        private PointCollection _livePrecipitationDetailPoints;
        #endregion
        #region 风力
        /// <summary>
        /// The wind fields start as empty collections, unlike the others, so their getters return
        /// empty lists rather than null until they are first set.
        /// </summary>
        private ObservableCollection<int> _liveDetailWindPowerYs = new ObservableCollection<int>();//风力Y轴
        private List<string> _liveDetailWindPowerXs = new List<string>();//风向X轴
        private List<string> _liveDetailWindDirections = new List<string>();//当小时风向中文套图标名称
        private List<int> _liveDetailWindPowers = new List<int>();//风力大小 24小时
        private PointCollection _liveDetailWindPoints;//风力折线图坐标
        #endregion

        #region public

        /// <summary>
        /// 构造
        /// </summary>
        /// <param name="live"></param>
        public LiveDetailChartViewModel(WeatherLive live)
        {
            // The record is not checked here: a null record fails only later, when a chart method
            // or PublishHourlyTime reads it.
            _live = live;
        }

        /// <summary>
        /// 发布时间取整点
        /// </summary>
        private DateTime PublishHourlyTime
        {
            // Recomputed on every read from ReleaseTime; DateTime.Parse uses the current culture
            // and throws if the text cannot be parsed.
            get
            {
                var publishTime = DateTime.Parse(_live.ReleaseTime);
                // The date plus the hour drops the minutes and seconds, so a release at 14:37:25
                // gives 14:00:00.
                return publishTime.Date.AddHours(publishTime.Hour);
            }
        }

        /// <summary>
        /// 设置实况气温详情
        /// </summary>
        public void ChangeLiveTemperatureDetailChart()
        {
            // Works on a copy, so the record's list is untouched, and removes the last entry
            // before parsing: a 25-entry series yields 24 values. An empty series makes RemoveAt
            // throw, and int.Parse throws on any non-integer entry.
            var liveDetailTemperatureList = _live.Temperatures.ToList();
            liveDetailTemperatureList.RemoveAt(liveDetailTemperatureList.Count - 1);
            LiveDetailTemperatures = liveDetailTemperatureList.Select(int.Parse).ToList();

            // Starting 23 hours back makes the 24 labels end on the release hour: for 14:00 they
            // run from 15:00 the day before to 14:00. Each label is the full date and time in the
            // current culture's default format.
            var time = PublishHourlyTime.AddHours(-23);
            var list = new List<string>();
            for (var i = 0; i < 24; i++)
            {
                list.Add(time.ToString());
                time = time.AddHours(1);
            }
            // Replaces the shared hour labels, which the other three chart methods also write.
            LiveDetailHours = new ObservableCollection<string>(list);

            //y轴间隔
            int maxValue;
            // The interval and maxValue returned here must be passed unchanged to GetY and GetPoint,
            // so that the axis labels and the plotted points use one scale.
            var interval = ChartHelper.GetYInterval(LiveDetailTemperatures, 5.0, out maxValue);
            LiveDetailYTemperatures = new ObservableCollection<int>(ChartHelper.GetY(LiveDetailTemperatures, 5, interval, maxValue));
            LiveDetailTemperaturePoints = ChartHelper.GetPoint(LiveDetailTemperatures, 5, interval, maxValue, 30, 30, 50, 40);
        }

        /// <summary>
        /// 湿度详情
        /// </summary>
        public void DrawHumidityDetailChart()
        {
            // Uses the same trimming and parsing as the temperature chart, but the parsed values
            // are published as an ObservableCollection copy rather than as a List.
            var humidityList = _live.Humidities.ToList();
            humidityList.RemoveAt(humidityList.Count - 1);
            var liveHumidityDetails = humidityList.Select(int.Parse).ToList();

            var time = PublishHourlyTime.AddHours(-23);
            var list = new List<string>();
            for (var i = 0; i < 24; i++)
            {
                list.Add(time.ToString());
                time = time.AddHours(1);
            }
            LiveDetailHours = new ObservableCollection<string>(list);

            //y轴间隔
            int maxValue;
            var interval = ChartHelper.GetYInterval(liveHumidityDetails, 5.0, out maxValue);
            LiveDetailHumidities = new ObservableCollection<int>(liveHumidityDetails);
            LiveDetailYHumidities = new ObservableCollection<int>(ChartHelper.GetY(liveHumidityDetails, 5, interval, maxValue));
            // The points are computed from the same local list that fills LiveDetailHumidities, so
            // the line and the raw values always match.
            LiveHumidityDetailPoints = ChartHelper.GetPoint(liveHumidityDetails, 5, interval, maxValue, 30, 30, 50, 40);
        }

        /// <summary>
        /// 降水量详情
        /// </summary>
        public void ChangeLivePrecipitationDetailChart()
        {
            // double.Parse keeps decimal amounts and follows the current culture's decimal
            // separator.
            var livePrecipitationDetailList = _live.Precipitations.ToList();
            livePrecipitationDetailList.RemoveAt(livePrecipitationDetailList.Count - 1);
            var livePrecipitationDetails = livePrecipitationDetailList.Select(double.Parse).ToList();

            var time = PublishHourlyTime.AddHours(-23);
            var list = new List<string>();
            for (var i = 0; i < 24; i++)
            {
                list.Add(time.ToString());
                time = time.AddHours(1);
            }
            LiveDetailHours = new ObservableCollection<string>(list);

            //y轴间隔
            double maxValue;
            // The _d helpers are the double counterparts: maxValue comes back as a double and the y
            // labels come back as strings.
            var interval = ChartHelper.GetYInterval_d(livePrecipitationDetails, 5, out maxValue);
            LiveDetailPrecipitations = new ObservableCollection<double>(livePrecipitationDetails);
            LiveDetailYPrecipitations = new ObservableCollection<string>(ChartHelper.GetY_d(livePrecipitationDetails, 5, interval, maxValue));
            LivePrecipitationDetailPoints = ChartHelper.GetPoint_d(livePrecipitationDetails, 5, interval, maxValue, 30, 30, 50, 40);
        }


        /// <summary>
        /// 风力折线图
        /// </summary>
        public void ChangeLiveWindDetailChart()
        {
            //获取当小时24小时风力图
            var livePowerDetailList = _live.WindPowers.ToList();
            livePowerDetailList.RemoveAt(livePowerDetailList.Count - 1);
            LiveDetailWindPowers = livePowerDetailList.Select(int.Parse).ToList();
            //风向
            var liveDirectionDetailList = _live.WindDirections.ToList();
            // The last entry is dropped as for the powers, so each hour has one power and one
            // direction.
            liveDirectionDetailList.RemoveAt(liveDirectionDetailList.Count - 1);
            LiveDetailWindDirections = liveDirectionDetailList.ToList();

            var time = PublishHourlyTime.AddHours(-23);
            var list = new List<string>();
            for (var i = 0; i < 24; i++)
            {
                list.Add(time.ToString());
                time = time.AddHours(1);
            }
            LiveDetailHours = new ObservableCollection<string>(list);

            //y轴间隔
            int maxValue;
            // Wind powers take the same integer scaling path as temperature.
            var interval = ChartHelper.GetYInterval(LiveDetailWindPowers, 5.0, out maxValue);
            LiveDetailWindPowerYs = new ObservableCollection<int>(ChartHelper.GetY(LiveDetailWindPowers, 5, interval, maxValue));
            LiveDetailWindPoints = ChartHelper.GetPoint(LiveDetailWindPowers, 5, interval, maxValue, 30, 30, 50, 40);
        }
        #endregion

        #region 属性

        [DataMember]
        public ObservableCollection<int> LiveDetailYTemperatures
        {
            get { return _liveDetailYTemperatures; }
            set
            {
                _liveDetailYTemperatures = value;
                OnPropertyChanged("LiveDetailYTemperatures");
            }
        }

        /// <summary>
        /// Holds the parsed temperatures as a plain List, which ChangeLiveTemperatureDetailChart
        /// replaces whole rather than editing in place.
        /// </summary>
        [DataMember]
        public List<int> LiveDetailTemperatures
        {
            get { return _liveDetailTemperatures; }
            set
            {
                _liveDetailTemperatures = value;
                OnPropertyChanged("LiveDetailTemperatures");
            }
        }

        /// <summary>
        /// The getter builds a new PointCollection on each read. Callers therefore never hold the
        /// stored instance, and before a chart is drawn they get an empty collection rather than
        /// null. The other point properties work the same way.
        /// </summary>
        [DataMember]
        public PointCollection LiveDetailTemperaturePoints
        {
            get
            {
                var points = new PointCollection();
                if (_liveDetailTemperaturePoints != null)
                    foreach (var point in _liveDetailTemperaturePoints)
                    {
                        points.Add(point);
                    }
                return points;
            }
            set
            {
                _liveDetailTemperaturePoints = value;
                OnPropertyChanged("LiveDetailTemperaturePoints");
            }
        }

        [DataMember]
        public ObservableCollection<string> LiveDetailHours
        {
            get
            {
                return _liveDetailHours;
            }
            set
            {
                _liveDetailHours = value;
                OnPropertyChanged("LiveDetailHours");
            }
        }

        [DataMember]
        public ObservableCollection<int> LiveDetailYHumidities
        {
            get { return _liveDetailYHumidities; }
            set
            {
                _liveDetailYHumidities = value;
                OnPropertyChanged("LiveDetailYHumidities");
            }
        }

        /// <summary>
        /// Holds the raw humidity values behind the chart, kept alongside the computed points and
        /// axis labels.
        /// </summary>
        [DataMember]
        public ObservableCollection<int> LiveDetailHumidities
        {
            get { return _liveDetailHumidities; }
            set
            {
                _liveDetailHumidities = value;
                OnPropertyChanged("LiveDetailHumidities");
            }
        }

        [DataMember]
        public PointCollection LiveHumidityDetailPoints
        {
            get
            {
                var points = new PointCollection();
                if (_liveHumidityDetailPoints != null)
                    foreach (var point in _liveHumidityDetailPoints)
                    {
                        points.Add(point);
                    }
                return points;
            }
            set
            {
                _liveHumidityDetailPoints = value;
                OnPropertyChanged("LiveHumidityDetailPoints");
            }
        }


        [DataMember]
        public ObservableCollection<string> LiveHours
        {
            get { return _liveHours; }
            set
            {
                _liveHours = value;
                OnPropertyChanged("LiveHours");
            }
        }

        [DataMember]
        public ObservableCollection<string> LiveDetailYPrecipitations
        {
            get { return _liveDetailYPrecipitations; }
            set
            {
                _liveDetailYPrecipitations = value;
                OnPropertyChanged("LiveDetailYPrecipitations");
            }
        }

        [DataMember]
        public ObservableCollection<double> LiveDetailPrecipitations
        {
            get { return _liveDetailPrecipitations; }
            set
            {
                _liveDetailPrecipitations = value;
                OnPropertyChanged("LiveDetailPrecipitations");
            }
        }

        [DataMember]
        public PointCollection LivePrecipitationDetailPoints
        {
            get
            {
                var points = new PointCollection();
                if (_livePrecipitationDetailPoints != null)
                    foreach (var point in _livePrecipitationDetailPoints)
                    {
                        points.Add(point);
                    }
                return points;
            }
            set
            {
                _livePrecipitationDetailPoints = value;
                OnPropertyChanged("LivePrecipitationDetailPoints");
            }
        }

        /// <summary>
        /// The wind property setters raise no PropertyChanged, so bindings are not told when these
        /// collections are replaced; LiveDetailWindPoints is the only wind property that notifies.
        /// </summary>
        [DataMember]
        public ObservableCollection<int> LiveDetailWindPowerYs
        {
            get { return _liveDetailWindPowerYs; }
            set { _liveDetailWindPowerYs = value; }
        }

        //以下是风力的全局中文风向集合，以及风力数据集合（不用绑定）
        [DataMember]
        public List<string> LiveDetailWindPowerXs
        {
            get { return _liveDetailWindPowerXs; }
            set { _liveDetailWindPowerXs = value; }
        }

        [DataMember]
        public List<string> LiveDetailWindDirections
        {
            get
            {
                return _liveDetailWindDirections;
            }
            set
            {
                _liveDetailWindDirections = value;
            }
        }

        [DataMember]
        public List<int> LiveDetailWindPowers
        {
            get { return _liveDetailWindPowers; }
            set { _liveDetailWindPowers = value; }
        }

        [DataMember]
        public PointCollection LiveDetailWindPoints
        {
            get
            {
                var points = new PointCollection();
                if (_liveDetailWindPoints != null)
                    foreach (var point in _liveDetailWindPoints)
                    {
                        points.Add(point);
                    }
                return points;
            }
            set
            {
                _liveDetailWindPoints = value;
                OnPropertyChanged("LiveDetailWindPoints");
            }
        }
        #endregion

    }
}
