/*
 * Shows hourly temperatures as a chart. On arrival the page gets a chart view model: it restores
 * one from page State after the page was rebuilt, or builds one from the current city's live
 * weather. It binds the view model as DataContext, fills the hour strip and draws a value label
 * and a dot over the polyline bound in XAML. On leaving by any mode other than Back it saves the
 * view model to State under the key OnNavigatedTo reads, so the two keys must stay the same.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Chart;

namespace Weather.Mobile.Views
{
    public partial class TemperatureLiveDetailChart : PhoneApplicationPage
    {
        private LiveDetailChartViewModel _detailChartViewModel;

        /// <summary>
        /// True only until this instance's first OnNavigatedTo, so the view model and DataContext
        /// are set once per constructed page and kept on later returns.
        /// </summary>
        private bool _isNewPageInstance;

        public TemperatureLiveDetailChart()
        {
            InitializeComponent();
            _isNewPageInstance = true;
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
           
            if (_isNewPageInstance)
            {
                if (_detailChartViewModel == null)
                {
                    // A non-empty State means the page was recreated, so the saved view model is
                    // reused instead of rebuilt.
                    if (State.Count > 0)
                    {
                        _detailChartViewModel =
                            (LiveDetailChartViewModel)State["LiveDetailChartViewModel"];
                    }
                    else
                    {
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.LiveChart.GetLiveChartDetail
                            (RequestContext.Current.City.WeatherDataObject.Weather.Live);
                        // Called only on a freshly built view model; a restored one is used as it
                        // was saved.
                        _detailChartViewModel.ChangeLiveTemperatureDetailChart();
                    }
                }
                this.DataContext = _detailChartViewModel;
            }
            _isNewPageInstance = false;
            // Runs on every arrival, whether the view model was restored, built or kept.
            itemCon.ItemsSource = _detailChartViewModel.LiveDetailHours;
            DrawPoint();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Any mode but Back stores the view model; going back clears DataContext instead.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                State["LiveDetailChartViewModel"] = _detailChartViewModel;
            }
            else
            {
                this.DataContext = null;
            }

            // Always called, pairing with EnterPage and passing this page's type name.
            UserData.LeavePage(GetType().Name);
        }

        //画点和温度值
        private void DrawPoint()
        {
            if (_detailChartViewModel == null)
            {
                return;
            }
            var temperaturePoints = _detailChartViewModel.LiveDetailTemperaturePoints;
            var temperatures = _detailChartViewModel.LiveDetailTemperatures;
            // Cleared first, so a redraw on a kept instance does not stack a second set.
            canvas.Children.Clear();

            // Temperatures are indexed by the point index, so the list needs at least as many
            // entries as there are points. A point at (100, 80) gets its label at margin (95, 55),
            // 25 px above, and its 10x10 dot at (95, 75), which centres the dot on the point.
            for (int i = 0; i < temperaturePoints.Count(); i++)
            {
                //温度值
                var tb = new TextBlock();
                tb.Text = temperatures[i] + "";
                tb.FontSize = 16;
                tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                tb.Margin = new Thickness(temperaturePoints[i].X - 5, temperaturePoints[i].Y - 25, 0, 0);
                canvas.Children.Add(tb);

                //点
                var ellipse = new Ellipse();
                ellipse.Fill = new SolidColorBrush(Color.FromArgb(255, 62, 194, 243));
                ellipse.Width = 10;
                ellipse.Height = 10;
                ellipse.Margin = new Thickness(temperaturePoints[i].X - 5, temperaturePoints[i].Y - 5, 0, 0);
                canvas.Children.Add(ellipse);
            }
        }
    }
}
