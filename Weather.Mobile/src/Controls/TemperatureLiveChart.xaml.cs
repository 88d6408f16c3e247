/*
 * Draws the current city's live temperature chart: the stored temperature points become the
 * polyline, and each point gets its temperature as a label and a dot on the canvas, which is
 * cleared first. Drawing runs on the first Loaded event and on each PropertyChange call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Controls
{
    public partial class TemperatureLiveChart
    {
        bool _isNewPageInstance;

        public TemperatureLiveChart()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            Loaded += TemperatureLiveChart_Loaded;
        }

        public void PropertyChange()
        {
            var live = RequestContext.Current.City.WeatherDataObject.LiveChart;
            if (live == null) return;

            var points = live.LiveTemperaturePoints;
            polyline1.Points = points;
            canvas.Children.Clear();

            ChartPoints.Draw(canvas, points, live.LiveTemperatures, 25, Color.FromArgb(255, 62, 194, 243));
        }

        private void TemperatureLiveChart_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange();
            }
            _isNewPageInstance = false;
        }
    }
}
