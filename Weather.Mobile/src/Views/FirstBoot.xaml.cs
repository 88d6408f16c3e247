/*
 * Asks the user at first start whether the city found from the current GPS position is theirs.
 * OnNavigatedTo awaits the lookup and shows the city's area name. The yes button saves that city's
 * id to the user's city list and opens the main page; the no button opens the add-city page
 * instead.
 */
using System.Windows;
using System.Windows.Controls;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;
using Microsoft.Phone.Controls;
using System;
using Weather.Mobile.Models;
using Windows.Foundation;
using System.Net.NetworkInformation;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Views
{
    public partial class FirstBoot : PhoneApplicationPage
    {
        /// <summary>
        /// Set by the GPS lookup in OnNavigatedTo and read by btnYes_Click; stays null when no city
        /// is found.
        /// </summary>
        private City currentCity = null;
        // 构造函数
        public FirstBoot()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Because this override is async void, navigation finishes before the lookup does, so
            // the name appears only once it completes.
            currentCity = await GlobalViewModel.GetCityByCurrentGPS();
            if (currentCity != null)
            {
                txtCityName.Text = currentCity.AreaName;
            }

            base.OnNavigatedTo(e);
        }

        private void btnYes_Click(object sender, RoutedEventArgs e)
        {
            // Until the lookup has found a city there is nothing to save, and yes does nothing.
            if (currentCity == null) return;
            MyCityViewEntity.AddMyCity(currentCity.Id);
            PhoneApplicationFrame rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            rootFrame.Navigate(new Uri("/MainPage.xaml", UriKind.Relative));
        }

        private void btnNo_Click(object sender, RoutedEventArgs e)
        {
            PhoneApplicationFrame rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            rootFrame.Navigate(new Uri("/Views/AddCity.xaml", UriKind.Relative));
        }
    }
}
