/*
 * Code-behind for the settings page, whose pivot hosts the setting, feedback and about views; each
 * navigation into and out of the page is reported to UserData, with the type name "Settings"
 * passed on leaving.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;

namespace Weather.Mobile
{
    public partial class Settings : PhoneApplicationPage
    {
        public Settings()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        } 
    }
}
