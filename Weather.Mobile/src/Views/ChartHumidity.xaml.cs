/*
 * Draws the humidity chart for the current city's live weather as a polyline through precomputed
 * points, with a dot and the humidity value drawn at each point. The view model is set up once per
 * page instance. It is either restored from page State when an earlier instance saved it, or built
 * from the current request context and then asked to draw the humidity chart. It is saved into
 * State when the page is left other than by going back, and the data context is released on back
 * navigation.
 */
using Microsoft.Phone.Controls;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Chart;

namespace Weather.Mobile.Views
{
    public partial class ChartHumidity : PhoneApplicationPage
    {
        #region Field
        private LiveDetailChartViewModel _detailChartViewModel;
        /// <summary>
        /// True only until the first OnNavigatedTo, so the view model is set up once per instance
        /// while the points are redrawn on every visit.
        /// </summary>
        private bool _isNewPageInstance;
        #endregion

        #region Constructor
        public ChartHumidity()
        {
            InitializeComponent();
            _isNewPageInstance = true;
        }
        #endregion

        #region Event
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            UserData.EnterPage();
            if (_isNewPageInstance)
            {
                if (_detailChartViewModel == null)
                {
                    // A non-empty State means an earlier instance stored its view model under this
                    // key in OnNavigatedFrom.
                    if (State.Count > 0)
                    {
                        _detailChartViewModel = (LiveDetailChartViewModel)State["LiveDetailChartViewModel"];
                    }
                    else
                    {
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.LiveChart.GetLiveChartDetail(RequestContext.Current.City.WeatherDataObject.Weather.Live);
                        _detailChartViewModel.DrawHumidityDetailChart();
                    }
                }
                if (_detailChartViewModel == null)
                {
                    return;
                }
                DataContext = _detailChartViewModel;
            }
            _isNewPageInstance = false;
            DrawPoint();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // State is kept only when the page is left other than by going back; on back
            // navigation the binding is released instead.
            if (e.NavigationMode != NavigationMode.Back)
            {
                State["LiveDetailChartViewModel"] = _detailChartViewModel;
            }
            else
            {
                DataContext = null;
            }
            UserData.LeavePage(GetType().Name);
        }

        private void DrawPoint()
        {
            if (_detailChartViewModel == null)
            {
                return;
            }
            var points = _detailChartViewModel.LiveHumidityDetailPoints;
            polyline.Points = points;

            // The canvas is cleared first so repeat visits do not stack labels and dots.
            canvas.Children.Clear();
            var humidities = _detailChartViewModel.LiveDetailHumidities;
            var i = 0;
            foreach (var point in points)
            {
                // Labels pair with points by index, so drawing stops at the last humidity value.
                // Example: 5 points and 4 values give 4 labelled dots.
                if (i >= humidities.Count)
                {
                    break;
                }
                var textBlock = new TextBlock();
                textBlock.Text = humidities[i].ToString();
                textBlock.FontSize = 16d;
                textBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                // The label sits 5 units left of and 25 units above the point, over the 10-unit
                // dot, which the 5-unit offsets centre on the point.
                textBlock.Margin = new Thickness(point.X - 5, point.Y - 25, 0, 0);
                canvas.Children.Add(textBlock);
                i++;

                var ellipse = new System.Windows.Shapes.Ellipse();
                ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 62, 194, 243));
                ellipse.Width = 10;
                ellipse.Height = 10;
                ellipse.Margin = new Thickness(point.X - 5, point.Y - 5, 0, 0);
                canvas.Children.Add(ellipse);
            }
        }
        #endregion
    }
}
