/*
 * Draws the current city's forecast temperature chart: the daytime and night points become the
 * two polylines, and each point gets its temperature as a label and a dot on the canvas, which is
 * cleared first. Drawing runs on the first Loaded event and on each PropertyChange call.
 */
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
            ChartPoints.Draw(canvas, polyline1.Points, forecast.DaytimeTemperatures, 30, Color.FromArgb(255, 0xfe, 0xe7, 0x4c));
            polyline2.Points = forecast.NightTemperaturePoints;
            ChartPoints.Draw(canvas, polyline2.Points, forecast.NightTemperatures, 30, Color.FromArgb(255, 0x3e, 0xc2, 0xf3));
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
