/*
 * Shows the week's temperature chart, with one line for day and one for night. On the first
 * navigation to a page instance, the forecast chart view model is read from page state or from the
 * current city's weather data, then bound as DataContext. On any navigation away that is not Back,
 * it is saved back to state. DrawPoint sets both polylines from the view model's day and night
 * point collections. It overlays every point with a red label of its temperature plus "°C",
 * and with a dot: blue for day and dark for night.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Chart;
using Weather.Mobile.ViewModels.ViewModel.Weather;
using Weather.Mobile.Models;

namespace Weather.Mobile.Views
{
    public partial class ChartTemperature7 : PhoneApplicationPage
    {
        public ChartTemperature7()
        {
            InitializeComponent();
            // Lets OnNavigatedTo load and bind the view model once per instance; later navigations
            // to the same instance only redraw.
            _isNewPageInstance = true;
        }

        private ForecastChartViewModel _detailChartViewModel;
        private bool _isNewPageInstance;

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (_isNewPageInstance)
            {
                if (_detailChartViewModel == null)
                {
                    if (State.Count > 0)
                    {
                        // This key must match the one written in OnNavigatedFrom, and the stored
                        // object is cast back to ForecastChartViewModel.
                        _detailChartViewModel = (ForecastChartViewModel)State["LiveChartViewModel"];
                    }
                    else
                    {
                        // Unlike the live detail pages, the forecast chart object is used as it
                        // is, with no series to select first.
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.ForecastChart;
                    }
                }
                this.DataContext = _detailChartViewModel;
            }
            _isNewPageInstance = false;
            DrawPoint();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                // Stores the view model under the key that OnNavigatedTo reads when State is not
                // empty.
                State["LiveChartViewModel"] = _detailChartViewModel;
            }
            else
            {
                this.DataContext = null;
            }
        }

        private void DrawPoint()
        {
            if (_detailChartViewModel == null) return;
            
            var points = _detailChartViewModel.DaytimeTemperaturePoints;
            polyline1.Points = points;
            // The canvas is cleared once, before both loops, so day and night marks appear
            // together while earlier marks from a previous draw are removed.
            canvas.Children.Clear();
            var detailTemperatures = _detailChartViewModel.DaytimeTemperatures;
            int i = 0;
            foreach (var point in points)
            {
                // The index pairs each day point with the temperature at the same position.
                if (i >= detailTemperatures.Count)
                {
                    break;
                }
                TextBlock textBlock = new TextBlock();
                textBlock.Text = detailTemperatures[i] + "°C";
                textBlock.FontSize = 10;
                textBlock.Foreground = new SolidColorBrush(Colors.Red);
                // The label is placed 20 pixels above the point and 5 to the left: a point at (60,
                // 40) puts the label at (55, 20).
                textBlock.Margin = new Thickness(point.X-5, point.Y-20, 0, 0);
                canvas.Children.Add(textBlock);
                i++;
                Ellipse ellipse = new Ellipse();
                ellipse.Fill = new SolidColorBrush(Color.FromArgb(0xff, 60, 141, 204));
                ellipse.Width = 10;
                ellipse.Height = 10;
                // Offsetting by half the 10-pixel size centres the dot: (60, 40) becomes a margin
                // of (55, 35).
                ellipse.Margin = new Thickness(point.X-5, point.Y-5, 0, 0);
                canvas.Children.Add(ellipse);
               
            }
            var points2 = _detailChartViewModel.NightTemperaturePoints;
            polyline2.Points = points2;
            // The index is reset so that night labels start again from the first value.
            detailTemperatures = _detailChartViewModel.NightTemperatures;
            i = 0;
            foreach (var point in points2)
            {
                TextBlock textBlock = new TextBlock();
                textBlock.Text = detailTemperatures[i] + "°C";
                textBlock.FontSize = 10;
                textBlock.Foreground = new SolidColorBrush(Colors.Red);
                textBlock.Margin = new Thickness(point.X - 5, point.Y - 20, 0, 0);
                canvas.Children.Add(textBlock);
                i++;

                Ellipse ellipse = new Ellipse();
                // The darker fill sets night dots apart from the blue day dots drawn above.
                ellipse.Fill = new SolidColorBrush(Color.FromArgb(0xff, 35, 24, 21));
                ellipse.Width = 10;
                ellipse.Height = 10;
                ellipse.Margin = new Thickness(point.X - 5, point.Y - 5, 0, 0);
                canvas.Children.Add(ellipse);
            }
        }
    }
}
