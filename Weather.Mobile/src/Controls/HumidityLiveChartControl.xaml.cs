/*
 * Draws the current city's live humidity chart on a canvas. PropertyChange reads the LiveChart
 * data, sets the polyline's points, clears the canvas and then adds a value label and a dot at
 * each point. The Loaded handler draws only on the first load of an instance. Later loads keep
 * what is already drawn, so a refresh needs another call to PropertyChange.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Controls
{
    public partial class HumidityLiveChartControl
    {
        /// <summary>
        /// Set true in the constructor and cleared after the first Loaded event, so reloads do not
        /// redraw.
        /// </summary>
        bool _isNewPageInstance;

        public HumidityLiveChartControl()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            Loaded += HumidityLiveChartLoaded;
        }

        public void PropertyChange()
        {
            var live = RequestContext.Current.City.WeatherDataObject.LiveChart;
            // With no chart data the canvas keeps its previous drawing.
            if (live == null) return;

            var points = live.LiveHumidityPoints;
            polyline_Hum.Points = points;
            canvas.Children.Clear();
            // Clearing removes the old labels and dots, and adding the polyline first keeps it
            // beneath the markers added after it.
            canvas.Children.Add(polyline_Hum);

            var hums = live.LiveHumidities;

            // hums is indexed by the same i, so LiveHumidities needs at least as many entries as
            // there are points.
            for (var i = 0; i < points.Count(); i++)
            {
                var humTextBlock = new TextBlock();
                humTextBlock.Text = hums[i].ToString();
                humTextBlock.FontSize = 16;
                humTextBlock.Foreground = new SolidColorBrush(Color.FromArgb(255, 0, 102, 168));
                // Places the label's corner 5 left of and 25 above the point, so point (100,80)
                // gives a margin of (95,55).
                humTextBlock.Margin = new Thickness(points[i].X - 5, points[i].Y - 25, 0, 0);
                canvas.Children.Add(humTextBlock);

                var hLittleCircle = new System.Windows.Shapes.Ellipse();
                hLittleCircle.Fill = new SolidColorBrush(Color.FromArgb(255, 62, 194, 243));
                hLittleCircle.Width = 10;
                hLittleCircle.Height = 10;
                // Offsetting the 10×10 dot by half its size centres it on the point: (100,80)
                // spans 95–105 by 75–85.
                hLittleCircle.Margin = new Thickness(points[i].X - 5, points[i].Y - 5, 0, 0);
                canvas.Children.Add(hLittleCircle);
            }
        }

        private void HumidityLiveChartLoaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange(); 
            }
            _isNewPageInstance = false;
        }
    }
}
