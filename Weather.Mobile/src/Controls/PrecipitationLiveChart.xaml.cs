/*
 * Draws the current city's live precipitation chart: the stored precipitation points become the
 * polyline, and each point gets its amount as a label and a dot on the canvas, which is
 * cleared first. Drawing runs on the first Loaded event and on each PropertyChange call.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Controls
{
    public partial class PrecipitationLiveChart
    {
        bool _isNewPageInstance;

        public PrecipitationLiveChart()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            Loaded += PrecipitationLiveChart_Loaded;
        }

        public void PropertyChange()
        {
            var live = RequestContext.Current.City.WeatherDataObject.LiveChart;
            if (live == null) return;

            var points = live.LivePrecipitationPoints;
            polyline1.Points = points;
            canvas.Children.Clear();

            ChartPoints.Draw(canvas, points, live.LivePrecipitations, 25, Color.FromArgb(255, 62, 194, 243));
        }

        private void PrecipitationLiveChart_Loaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange();
            }
            _isNewPageInstance = false;
        }
    }
}
