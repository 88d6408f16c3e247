/*
 * Shows a menu of five chart controls. Picking one navigates the root frame to the matching detail
 * page by list index, then clears the selection so the same chart can be picked again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Weather.Mobile.Core;

namespace Weather.Mobile.Views
{
    public partial class TrendChart : PhoneApplicationPage
    {
        public TrendChart()
        {
            InitializeComponent();
        }

        private void ChartSelectChanged(object sender, SelectionChangedEventArgs e)
        {
            var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            // The cases must follow the XAML order: 0 forecast temperature, 1 live temperature, 2
            // wind, 3 precipitation, 4 humidity.
            switch (lbChart.SelectedIndex)
            {
                case 0:
                    var pageToNavigateToOne = new Uri("/Views/FutureChartTemperature.xaml", UriKind.Relative);
                    rootFrame.Navigate(pageToNavigateToOne);
                    break;

                case 1:
                    var pageToNavigateToTwo = new Uri("/Views/TemperatureLiveDetailChart.xaml",
                        UriKind.Relative);
                    rootFrame.Navigate(pageToNavigateToTwo);
                    break;

                case 2:
                    var pageToNavigateToThree = new Uri("/Views/ChartWindLiveDetail.xaml", UriKind.Relative);
                    rootFrame.Navigate(pageToNavigateToThree);
                    break;

                case 3:
                    var pageToNavigateToFour = new Uri("/Views/ChartPrecipitationLiveDetail.xaml",
                        UriKind.Relative);
                    rootFrame.Navigate(pageToNavigateToFour);
                    break;

                case 4:
                    var pageToNavigateToFive = new Uri("/Views/ChartHumidity.xaml",
                        UriKind.Relative);
                    rootFrame.Navigate(pageToNavigateToFive);
                    break;
            }

            // This raises SelectionChanged again with index -1, which matches no case and
            // navigates nowhere.
            lbChart.SelectedIndex = -1;
        }
    }
}
