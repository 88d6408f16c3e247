/*
 * Hosts a full-page WebBrowser declared in XAML, showing the current city's weather video page.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Views
{
    public partial class VideoList : PhoneApplicationPage
    {
        public VideoList()
        {
            InitializeComponent();
            DataContext = RequestContext.Current.City.WeatherMediaDataObject;
        }
    }
}
