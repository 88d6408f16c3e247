/*
 * Draws the current city's wind chart: the stored wind points become the polyline, and each point
 * gets a number label and a marker added to the canvas. The constructor raises a flag that the
 * Loaded handler checks, so drawing runs only on the first load after construction. PropertyChange
 * clears the canvas first, so a redraw replaces the labels and markers. Image markers get their fill from GetChartWindDirectionImage, which builds a brush from the direction
 * code.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Controls
{
    public partial class ChartWindLive : UserControl
    {
        #region 构造函数
        /// <summary>
        /// True from construction until the first Loaded event; Loaded can fire again when the
        /// control re-enters the visual tree.
        /// </summary>
        bool _isNewPageInstance = false;
        public ChartWindLive()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            Loaded += new RoutedEventHandler(ChartWindLive_Loaded);
        }
        #endregion

        /// <summary>
        /// 注：绘制当日风力折线及风力、风向标记
        /// </summary>
        public void PropertyChange()
        {
            var live = ViewModels.RequestContext.Current.City.WeatherDataObject.LiveChart;
            if (live == null)
            {
                return;
            }
            canvas.Children.Clear();
            #region 当日风力
            PointCollection points = live.LiveWindPoints;
            polyline1.Points = points;
            List<int> windPower = live.LiveWindPowers;
            List<string> windDirection = live.LiveWindDirections;
            // Indexes windPower and windDirection by point position, so both lists need at least
            // as many entries as the point collection.
            for (int i = 0; i < points.Count(); i++)
            {
                TextBlock tb = new TextBlock();
                tb.Text = windPower[i].ToString();
                tb.FontSize = 16.000;
                tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                // Offsets place the label up and to the left of its point: a point at (100, 60)
                // puts the label's corner at (95, 35).
                tb.Margin = new Thickness(points[i].X - 5, points[i].Y - 25, 0, 0);
                canvas.Children.Add(tb);
                Ellipse el = new Ellipse();
                string windDirectionNum = windDirection[i];
                el.Width = 10;
                el.Height = 10;
                // An empty or "0" direction gets a plain 10-pixel dot; any other code gets a
                // 20-pixel circle filled with the direction image.
                if (string.IsNullOrEmpty(windDirectionNum) || windDirectionNum == "0")
                {
                    el.Fill = new SolidColorBrush(Color.FromArgb(255, 60, 141, 204));
                }
                else
                {
                    el.Fill = GetChartWindDirectionImage(windDirectionNum);
                    el.Width = 20;
                    el.Height = 20;
                }
                // Shifted by half its size on both axes, which centres either marker on its
                // point: at (100, 60) the 20-pixel image spans 90 to 110 across.
                el.Margin = new Thickness(points[i].X - el.Width / 2, points[i].Y - el.Height / 2, 0, 0);
                canvas.Children.Add(el);
            }
            #endregion
        }
        private void ChartWindLive_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange();
            }
            _isNewPageInstance = false;
        }
        /// <summary>
        /// 获取风向图片
        /// </summary>
        /// <param name="num"></param>
        /// <returns></returns>
        public ImageBrush GetChartWindDirectionImage(string num)
        {
            ImageBrush ib = new ImageBrush();
            var imageUri = new Uri(ViewModels.ViewModel.GlobalViewModel.ToWindDirectionChartImage(num), UriKind.RelativeOrAbsolute);
            ib.ImageSource = new BitmapImage(imageUri);
            return ib;
        }
    }
}
