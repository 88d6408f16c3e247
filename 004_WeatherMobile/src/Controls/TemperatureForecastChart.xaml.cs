/*
 * Draws the current city's forecast temperature chart: the daytime and night points become the
 * two polylines, and each point gets its temperature as a label and a dot on the canvas, which is
 * cleared first. Drawing runs on the first Loaded event and on each PropertyChange call.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Controls
{
    public partial class TemperatureForecastChart
    {
        bool _isNewPageInstance;

        public TemperatureForecastChart()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            Loaded += TemperatureForecastChart_Loaded;
        }

        public void PropertyChange()
        {
            var forecast = RequestContext.Current.City.WeatherDataObject.ForecastChart;
            if (forecast == null) return;

            canvas.Children.Clear();
            polyline1.Points = forecast.DaytimeTemperaturePoints;
            DrawPoints(polyline1.Points, forecast.DaytimeTemperatures, Color.FromArgb(255, 0xfe, 0xe7, 0x4c));
            polyline2.Points = forecast.NightTemperaturePoints;
            DrawPoints(polyline2.Points, forecast.NightTemperatures, Color.FromArgb(255, 0x3e, 0xc2, 0xf3));
        }

        private void DrawPoints(PointCollection pt, List<int> temperatures, Color fill)
        {
            for (var i = 0; i < pt.Count; i++)
            {
                var tb = new TextBlock();
                tb.Text = temperatures[i].ToString();
                tb.FontSize = 16;
                tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                tb.Margin = new Thickness(pt[i].X - 5, pt[i].Y - 30, 0, 0);
                canvas.Children.Add(tb);

                var dot = new System.Windows.Shapes.Ellipse();
                dot.Fill = new SolidColorBrush(fill);
                dot.Width = 10;
                dot.Height = 10;
                dot.Margin = new Thickness(pt[i].X - 5, pt[i].Y - 5, 0, 0);
                canvas.Children.Add(dot);
            }
        }

        private void TemperatureForecastChart_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange();
            }
            _isNewPageInstance = false;
        }
    }
}
