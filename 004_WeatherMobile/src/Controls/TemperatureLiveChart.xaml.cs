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

            var pt = live.LiveTemperaturePoints;
            polyline1.Points = pt;
            canvas.Children.Clear();

            var temperatures = live.LiveTemperatures;
            for (var i = 0; i < pt.Count; i++)
            {
                var tb = new TextBlock();
                tb.Text = temperatures[i].ToString();
                tb.FontSize = 16;
                tb.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                tb.Margin = new Thickness(pt[i].X - 5, pt[i].Y - 25, 0, 0);
                canvas.Children.Add(tb);

                var dot = new System.Windows.Shapes.Ellipse();
                dot.Fill = new SolidColorBrush(Color.FromArgb(255, 62, 194, 243));
                dot.Width = 10;
                dot.Height = 10;
                dot.Margin = new Thickness(pt[i].X - 5, pt[i].Y - 5, 0, 0);
                canvas.Children.Add(dot);
            }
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
