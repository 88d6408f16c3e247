/*
 * Charts the coming days' day and night temperatures by placing a value label and a dot on a
 * canvas at each precomputed point. OnNavigatedTo picks the chart view model once per page
 * instance and binds it. It takes the model from page State after a restore, or else builds it
 * from the current city's forecasts, and then redraws. OnNavigatedFrom saves the model into State
 * on forward navigation so a recreated page can restore it, and drops the binding when backing
 * out. DrawPoint reads the points and temperatures from the model and the day flag from the shared
 * request context.
 */
using System.Linq;
using System.Net.NetworkInformation;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Chart;

namespace Weather.Mobile.Views
{
    public partial class FutureChartTemperature : PhoneApplicationPage
    {
        #region DrawPoint

        /// <summary>
        /// Holds the point coordinates and temperature lists, and is kept in State under the key
        /// ForecastChartDetailViewModel.
        /// </summary>
        private ForecastChartDetailViewModel _detailChartViewModel;

        #endregion

        /// <summary>
        /// True only until this instance's first OnNavigatedTo. A kept instance that is navigated
        /// back to skips the model lookup but still redraws.
        /// </summary>
        private bool _isNewPageInstance;

        public FutureChartTemperature()
        {
            InitializeComponent();
            _isNewPageInstance = true;
        }

        #region Overrides of PhoneApplicationPage
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
            if (_isNewPageInstance)
            {
                if (_detailChartViewModel == null)
                {
                    // A new instance that finds a saved entry reuses that model instead of
                    // rebuilding it from the forecasts.
                    if (State.ContainsKey("ForecastChartDetailViewModel"))
                    {
                        _detailChartViewModel = (ForecastChartDetailViewModel)State["ForecastChartDetailViewModel"];
                    }
                    else
                    {
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.ForecastChart.GetDetailViewModel(RequestContext.Current.City.WeatherDataObject.Weather.Forecasts);
                        // PropertyChange is called only on a freshly built model, never on a
                        // restored one.
                        _detailChartViewModel.PropertyChange();
                    }
                }
                if (_detailChartViewModel == null)
                {
                    return;
                }
                DataContext = _detailChartViewModel;
            }
            _isNewPageInstance = false;

            // Runs on every arrival, including back navigation to a kept instance.
            DrawPoint();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Back navigation takes this page off the back stack, so nothing is saved for later
            // restoring.
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                State["ForecastChartDetailViewModel"] = _detailChartViewModel;
            }
            else
            {
                DataContext = null;
            }
            UserData.LeavePage(GetType().Name);
        }
        #endregion

        private void DrawPoint()
        {
            if (_detailChartViewModel == null)
            {
                return;
            }

            var temperatures = _detailChartViewModel.DaytimeTemperatures;
            var dayPoints = _detailChartViewModel.DaytimeTemperaturePoints;

            var forecastChart = RequestContext.Current.City.WeatherDataObject.ForecastChart;
            // When the chart is not in day mode, the daytime labels start from the second
            // temperature. For example, [30, 28, 27] are labelled 28 and 27 at points 0 and 1.
            if (!forecastChart.IsDay)
            {
                temperatures = _detailChartViewModel.DaytimeTemperatures.Skip(1).ToList();
            }

            // Clearing first keeps repeated calls from stacking duplicate labels and dots.
            canvas.Children.Clear();
            for (int i = 0; i < dayPoints.Count(); i++)
            {
                var point = dayPoints[i];
                var label = new TextBlock();
                label.Text = temperatures[i].ToString();
                label.FontSize = 16;
                label.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x00, 0x66, 0xa8));
                // The offsets of 5 centre the 10x10 dot on the point, and the label sits 25
                // higher. For example, point (100, 80) gives a label margin of (95, 50) and a dot
                // margin of (95, 75).
                label.Margin = new Thickness(point.X - 5, point.Y - 30, 0, 0);
                canvas.Children.Add(label);
                var dot = new System.Windows.Shapes.Ellipse();
                dot.Fill = new SolidColorBrush(Color.FromArgb(255, 0xfe, 0xe7, 0x4c));
                dot.Width = 10;
                dot.Height = 10;
                dot.Margin = new Thickness(point.X - 5, point.Y - 5, 0, 0);
                canvas.Children.Add(dot);
            }

            // Night labels pair with night points by the same index, with no shift.
            var nightPoints = _detailChartViewModel.NightTemperaturePoints;
            temperatures = _detailChartViewModel.NightTemperatures;
            for (int i = 0; i < nightPoints.Count(); i++)
            {
                var point = nightPoints[i];
                var label = new TextBlock();
                label.Text = temperatures[i].ToString();
                label.FontSize = 16;
                label.Foreground = new SolidColorBrush(Color.FromArgb(255, 0x00, 0x66, 0xa8));
                label.Margin = new Thickness(point.X - 5, point.Y - 30, 0, 0);
                canvas.Children.Add(label);
                var dot = new System.Windows.Shapes.Ellipse();
                dot.Fill = new SolidColorBrush(Color.FromArgb(255, 0x3e, 0xc2, 0xf3));
                dot.Width = 10;
                dot.Height = 10;
                dot.Margin = new Thickness(point.X - 5, point.Y - 5, 0, 0);
                canvas.Children.Add(dot);
            }
        }
    }
}
