/*
 * Shows the current wind chart. It has the same life cycle as the precipitation page: the shared
 * live detail view model is restored from page state or built from the city's live weather,
 * switched to its wind series, bound and drawn. It is saved back to state on any navigation away
 * that is not Back. For each wind point, DrawPoint adds the wind power as a label and a marker. The
 * marker is a small plain dot when there is no direction, or a larger circle painted with a
 * direction image that GetChartWindDirectionImage obtains from GlobalViewModel.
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
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewModel;

namespace Weather.Mobile.Views
{
    public partial class ChartWindLiveDetail : PhoneApplicationPage
    {
        public ChartWindLiveDetail()
        {
            InitializeComponent();
            // Restricts loading and binding to the first navigation of this instance; later visits
            // only call DrawPoint.
            _isNewPageInstance = true;
        }

        private LiveDetailChartViewModel _detailChartViewModel;
        private bool _isNewPageInstance;

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
            if (_isNewPageInstance)
            {
                if (_detailChartViewModel == null)
                {
                    if (State.Count > 0)
                    {
                        _detailChartViewModel = (LiveDetailChartViewModel)State["LiveDetailChartViewModel"];
                    }
                    else
                    {
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.LiveChart.GetLiveChartDetail(RequestContext.Current.City.WeatherDataObject.Weather.Live);
                        // Selects the wind series of the shared view model; the points, powers and
                        // directions read in DrawPoint come from this choice.
                        _detailChartViewModel.ChangeLiveWindDetailChart();
                    }
                }
                // Returning here leaves _isNewPageInstance true, so loading is tried again on the
                // next navigation.
                if (_detailChartViewModel == null) return;
                this.DataContext = _detailChartViewModel;
            }
            _isNewPageInstance = false;
            DrawPoint();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            if (e.NavigationMode != System.Windows.Navigation.NavigationMode.Back)
            {
                State["LiveDetailChartViewModel"] = _detailChartViewModel;
            }
            else
            {
                this.DataContext = null;
            }
            UserData.LeavePage(GetType().Name);
        }

        private void DrawPoint()
        {
            if (_detailChartViewModel == null) return;
            var points = _detailChartViewModel.LiveDetailWindPoints;
            var powers = _detailChartViewModel.LiveDetailWindPowers;
            var directions = _detailChartViewModel.LiveDetailWindDirections;
            // Cleared first, so a redraw on a kept instance does not stack a second set.
            canvas.Children.Clear();
            // Powers and directions are read at each point's index, so both lists must hold at
            // least as many entries as there are points.
            for (var i = 0; i < points.Count(); i++)
            {
                var textBlock = new TextBlock();
                textBlock.Text = powers[i].ToString();
                textBlock.FontSize = 16;
                textBlock.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0, 0x66, 0xa8));
                // The label sits 30 pixels above the point and 5 to the left: (100, 80) puts it at
                // (95, 50).
                textBlock.Margin = new Thickness(points[i].X - 5, points[i].Y - 30, 0, 0);
                canvas.Children.Add(textBlock);
                var ellipse = new Ellipse();
                var direction = directions[i];
                ellipse.Width = 10;
                ellipse.Height = 10;
                ellipse.Margin = new Thickness(points[i].X - 5, points[i].Y - 5, 0, 0);
                // A null, empty or "0" direction counts as no direction and gets the small blue
                // dot centred on the point.
                if (string.IsNullOrEmpty(direction) || direction == "0")
                {
                    ellipse.Fill = new SolidColorBrush(Color.FromArgb(0xff, 62, 194, 243));
                }
                else
                {
                    ellipse.Fill = GetChartWindDirectionImage(direction);
                    ellipse.Width = 30;
                    ellipse.Height = 30;
                    // The 30-pixel icon gets a margin of X minus 10 and Y minus 15: for a point at
                    // (100, 80) it spans x 90 to 120 and y 65 to 95.
                    ellipse.Margin = new Thickness(points[i].X - 10, points[i].Y - 15, 0, 0);
                }
                canvas.Children.Add(ellipse);
            }
        }

        /// <summary>
        /// Maps a direction code to an image path through GlobalViewModel, loads it as a
        /// BitmapImage and wraps it in a brush, so an Ellipse can show it clipped to a circle.
        /// RelativeOrAbsolute accepts either form of the returned path.
        /// </summary>
        public ImageBrush GetChartWindDirectionImage(string num)
        {
            var brush = new ImageBrush();
            var imageUri = new Uri(GlobalViewModel.ToWindDirectionChartImage(num), UriKind.RelativeOrAbsolute);
            brush.ImageSource = new System.Windows.Media.Imaging.BitmapImage(imageUri);
            return brush;
        }
    }
}
