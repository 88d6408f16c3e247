/*
 * Turns a list of daily forecasts into the data a forecast chart binds to: day and night
 * temperature lists, a date label per day, y-axis labels and polyline points for both lines. The
 * two-argument constructor stores the forecasts and the start time, then runs
 * ChangeDaytimeTemperatureDetailChart through PropertyChange. Each result is published through a
 * property setter that raises change notification. Both lines are plotted on one shared y scale
 * computed from their combined values.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using System.Windows.Media;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;

namespace Weather.Mobile.ViewModels.ViewModel.Chart
{
    public class ForecastChartDetailViewModel : ViewModelBase
    {
        /// <summary>
        /// 空构造函数，用于序列化
        /// </summary>
        public ForecastChartDetailViewModel()
        {

        }
        public readonly string LiveTime;
        private readonly List<WeatherForecast> _forecasts;
        private ObservableCollection<int> _forecastYTemperatures;
        private List<int> _daytimeTemperatures;
        private List<int> _nightTemperatures;
        private PointCollection _daytimeTemperaturePoints;
        private PointCollection _nightTemperaturePoints;
        private ObservableCollection<string> _forecastPartDays;
        public ForecastChartDetailViewModel(List<WeatherForecast> forecasts, string liveTime)
        {
            _forecasts = forecasts;
            LiveTime = liveTime;
            PropertyChange();
        }

        /// <summary>
        /// 属性改变
        /// </summary>
        public void PropertyChange()
        {
            ChangeDaytimeTemperatureDetailChart();
        }

        /// <summary>
        /// 未来几天天气预报图绘制,此视图模型为视图服务
        /// </summary>
        public void ChangeDaytimeTemperatureDetailChart()
        {
            var index = 0;
            // index is incremented inside the projection, so once ToDictionary has run it equals
            // the forecast count and index - 1 is the last key.
            var fDict = _forecasts.Select(c => new { index = index++, f = c }).ToDictionary(c => c.index, c => c.f);
            // An empty temperature takes the next day's value, or the previous day's for the last
            // entry. A neighbour that is also empty leaves an empty string, which int.Parse below
            // rejects.
            var dayTimeList = fDict.Select(c => c.Value.DaytimeTemperature == string.Empty ? fDict[c.Key == index - 1 ? c.Key - 1 : c.Key + 1].DaytimeTemperature : c.Value.DaytimeTemperature).ToList();
            var nightList = fDict.Select(c => c.Value.NightTemperature == string.Empty ? fDict[c.Key == index - 1 ? c.Key - 1 : c.Key + 1].NightTemperature : c.Value.NightTemperature).ToList();
            DaytimeTemperatures = dayTimeList.Select(int.Parse).ToList();
            NightTemperatures = nightList.Select(int.Parse).ToList();

            // Labels start at LiveTime, parsed with DateTime.Parse, and step one day per forecast,
            // each using the full DateTime.ToString text.
            var dTime = System.DateTime.Parse(LiveTime);
            var forecastDataPoint = new List<string>();
            for (int i = 0; i < dayTimeList.Count; i++)
            {
                forecastDataPoint.Add(dTime.ToString());
                dTime = dTime.AddDays(1);
            }
            ForecastPartDays = new ObservableCollection<string>(forecastDataPoint);

            //生成Y坐标
            var yValues = NightTemperatures.Take(7).ToList().Union(DaytimeTemperatures).ToList();
            int maxValue;
            // The scale comes from at most seven night values plus every day value; Union drops
            // duplicates, which leaves the maximum and minimum unchanged. Five intervals are used,
            // and the same step and top value feed both lines.
            var yInterval = ChartHelper.GetYInterval(yValues, 5, out maxValue);
            ForecastYTemperatures =
                new ObservableCollection<int>(ChartHelper.GetY(yValues, 5, yInterval, maxValue));

            // Layout is fixed: left margin 50, top margin 30, 80 per day column and 40 per axis
            // step.
            DaytimeTemperaturePoints = ChartHelper.GetPoint(DaytimeTemperatures, 5, yInterval, maxValue, 50, 30, 80, 40);

            // When the forecast chart is not in day mode, the first daytime point is dropped, so
            // the day line starts at the second column while the night line keeps all its points.
            if (!RequestContext.Current.City.WeatherDataObject.ForecastChart.IsDay)
            {
                DaytimeTemperaturePoints = ChartHelper.ConvertPointCollection(DaytimeTemperaturePoints.Skip(1));
                var firstPoint = DaytimeTemperaturePoints.FirstOrDefault();
                firstPoint.X += 50;
            }

            NightTemperaturePoints = ChartHelper.GetPoint(NightTemperatures, 5, yInterval, maxValue, 50, 30, 80, 40);
        }

        #region 属性_Series
        /// <summary>
        /// 左侧坐标 （温度或降水的对应的坐标值）
        /// </summary>
        [DataMember]
        public ObservableCollection<int> ForecastYTemperatures
        {
            get { return _forecastYTemperatures; }
            set { _forecastYTemperatures = value; OnPropertyChanged("ForecastYTemperatures"); }
        }

        /// <summary>
        /// 白天温度
        /// </summary>
        [DataMember]
        public List<int> DaytimeTemperatures
        {
            get { return _daytimeTemperatures; }
            set { _daytimeTemperatures = value; OnPropertyChanged("DaytimeTemperatures"); }
        }

        /// <summary>
        /// 夜间温度
        /// </summary>
        [DataMember]
        public List<int> NightTemperatures
        {
            get { return _nightTemperatures; }
            set { _nightTemperatures = value; OnPropertyChanged("NightTemperatures"); }
        }

        /// <summary>
        /// 白天温度折线图的数据坐标
        /// </summary>
        [DataMember]
        public PointCollection DaytimeTemperaturePoints
        {
            // Hands out a fresh copy of the stored points on every read, empty if none were set,
            // so a caller changing the returned collection does not alter the stored one.
            get
            {
                var points = new PointCollection();
                if (_daytimeTemperaturePoints != null)
                {
                    foreach (var item in _daytimeTemperaturePoints)
                    {
                        points.Add(item);
                    }
                }
                return points;
            }
            set { _daytimeTemperaturePoints = value; OnPropertyChanged("DaytimeTemperaturePoints"); }
        }

        /// <summary>
        /// 夜间温度
        /// </summary>
        [DataMember]
        public PointCollection NightTemperaturePoints
        {
            // Same copy-on-read behaviour as DaytimeTemperaturePoints.
            get
            {
                var points = new PointCollection();
                if (_nightTemperaturePoints != null)
                {
                    foreach (var item in _nightTemperaturePoints)
                    {
                        points.Add(item);
                    }
                }
                return points;
            }
            set { _nightTemperaturePoints = value; OnPropertyChanged("NightTemperaturePoints"); }
        }

        /// <summary>
        /// X坐标
        /// </summary>
        [DataMember]
        public ObservableCollection<string> ForecastPartDays
        {
            get { return _forecastPartDays; }
            set { _forecastPartDays = value; OnPropertyChanged("ForecastPartDays"); }
        }
        #endregion

    }
}
