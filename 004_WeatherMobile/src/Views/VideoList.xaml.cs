/*
 * Hosts a full-page WebBrowser declared in XAML; the code only loads that layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Views
{
    public partial class VideoList : PhoneApplicationPage
    {
        public VideoList()
        {
            InitializeComponent();
        }
    }
}
