/*
 * Shows the current precipitation chart. On the first navigation to a page instance, the live
 * detail view model is taken from page state, or else built from the current city's live weather
 * and switched to its precipitation series. It is then bound as DataContext, and DrawPoint runs on
 * every navigation. DrawPoint draws the line with a value label and a dot at each point, or shows
 * a no-precipitation image when no value is above zero. Any navigation away that is not Back saves
 * the view model to page state, and UserData is notified on every entry and exit.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using System.Windows.Shapes;
using System.Windows.Media;
using Weather.Mobile.ViewModels;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewModel.Chart;
using System.Windows.Media.Imaging;

namespace Weather.Mobile.Views
{
    public partial class ChartPrecipitationLiveDetail : PhoneApplicationPage
    {
        public ChartPrecipitationLiveDetail()
        {
            InitializeComponent();
            // Marks a freshly constructed instance, so OnNavigatedTo loads and binds the view
            // model only once per instance and afterwards only redraws.
            _isNewPageInstance = true;
        }

        private LiveDetailChartViewModel _detailChartViewModel;
        private bool _isNewPageInstance;

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
            if (_isNewPageInstance)
            {
                if ( _detailChartViewModel == null)
                {
                    // A non-empty State means the page is being restored, so the view model stored
                    // by OnNavigatedFrom under the same key is reused instead of rebuilt.
                    if (State.Count > 0)
                    {
                        _detailChartViewModel = (LiveDetailChartViewModel)State["LiveDetailChartViewModel"];
                    }
                    else
                    {
                        _detailChartViewModel = RequestContext.Current.City.WeatherDataObject.LiveChart.GetLiveChartDetail(RequestContext.Current.City.WeatherDataObject.Weather.Live);
                        // The same detail view model also serves the wind page; this call picks
                        // the precipitation series that DrawPoint later reads.
                        _detailChartViewModel.ChangeLivePrecipitationDetailChart();
                    }
                } 
                // This return leaves _isNewPageInstance true, so the next navigation tries to load
                // the view model again.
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
            var points = _detailChartViewModel.LivePrecipitationDetailPoints;
            var precs = _detailChartViewModel.LiveDetailPrecipitations;
            if (points==null)return;
            // Any positive value selects the line chart. Values 0, 0, 0.2 draw points and labels,
            // while 0, 0, 0 or an empty list show the image instead.
            if (_detailChartViewModel.LiveDetailPrecipitations.Any(c => c > 0))
            {
                polyline.Points = points;
               
                // Clearing first stops a redraw on the same instance from stacking a second set of
                // labels and dots.
                canvas.Children.Clear();
                int i = 0;
                foreach (var point in points)
                {
                    // Labels pair with points by index, and drawing ends once the values run out,
                    // so surplus points get neither label nor dot.
                    if (i >= precs.Count)
                    {
                        return;
                    }
                    TextBlock textBlock = new TextBlock();
                    textBlock.Text = precs[i].ToString();
                    textBlock.FontSize = 16;
                    textBlock.Foreground = new SolidColorBrush(Color.FromArgb(0xff, 0, 0x66, 0xa8));
                    // The label sits above and a little left of its point: for a point at (100,
                    // 80) the label's top-left corner is (95, 55).
                    textBlock.Margin = new Thickness(point.X-5, point.Y-25, 0, 0);
                    canvas.Children.Add(textBlock);
                    i++;
                    Ellipse ellipse = new Ellipse();
                    ellipse.Fill = new SolidColorBrush(Color.FromArgb(0xff,62, 194, 243));
                    ellipse.Width = 10;
                    ellipse.Height = 10;
                    // Subtracting half the 10-pixel size centres the dot on the point, so (100,
                    // 80) gives a margin of (95, 75).
                    ellipse.Margin = new Thickness(point.X -5, point.Y-5, 0, 0);
                    canvas.Children.Add(ellipse);
                }
            }
            else 
            {
                polyline.Points = null;
                canvas.Children.Clear();
                var image = new Image();
                // A fixed canvas position is used, because no point coordinates apply when there
                // is nothing to plot.
                image.Margin = new Thickness(155, 125, 0, 0);
                image.Source = new BitmapImage(new Uri("../Assets/Images/noprecipitation.png", UriKind.Relative));
                canvas.Children.Add(image);
            }
        }
    }
}
