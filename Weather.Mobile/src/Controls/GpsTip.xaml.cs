/*
 * A popup that offers to add the city the phone's GPS finds. When loaded it turns the GPS locate
 * setting on, shows the loading indicator and looks up the city. It closes if no city is found,
 * and otherwise shows the city name and the add panel. Confirming adds the city and opens the main
 * page for it, and CloseClick turns the GPS setting back off. PopupCotainer must be assigned
 * before the control loads, because every closing path calls it.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Weather.Mobile.Core;
using Weather.Mobile.Models;

namespace Weather.Mobile.Controls
{
    public partial class GpsTip
    {
        public PopupCotainer PopupCotainer;
        private City _city;
        public GpsTip()
        {
            InitializeComponent();
            Loaded += GpsTip_Loaded;
        }

        private void GpsTip_Loaded(object sender, RoutedEventArgs e)
        {
             // OpenClick ignores its arguments, so nulls are passed.
             OpenClick(null, null);
        }

        private async System.Threading.Tasks.Task<bool> GpsTipLoaded()
        {
            _city=await ViewModels.ViewModel.GlobalViewModel.GetCityByCurrentGPS();
            // A null result closes the popup and leaves the add panel hidden.
            if (_city == null)
            {
                 SetClose();
                return false;
            }
            txtcity.Text = _city.AreaName;
            ShowAddCity();

            return true;
        }

        private void SetClose()
        {
            Visibility = Visibility.Collapsed;
            PopupCotainer.Close();
        }

        private void ShowAddCity()
        {
            spCity.Visibility=Visibility.Visible;
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Uses the city found by the GPS lookup, which is set whenever this panel is visible.
            ViewModels.ViewEntity.MyCityViewEntity.AddMyCity(_city.Id);
            PopupCotainer.Close();
            var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            // For a city Id of 5 this navigates to "/MainPage.xaml?city=5", which goes through
            // App's main-page check.
            var uri = new Uri("/MainPage.xaml?city=" + _city.Id, UriKind.Relative);
            rootFrame.Navigate(uri);
        }

        private void ButtonClickN(object sender, RoutedEventArgs e)
        {
            PopupCotainer.Close();
        }

        private async void OpenClick(object sender, RoutedEventArgs e)
        {
           ViewModels.ViewModel.GlobalViewModel.Global.StartLoading();
           // The setting is turned on before the lookup runs and stays on whether or not a city is
           // found.
           Models.Settings.OpenGPSLocateSetting = true;
           await GpsTipLoaded();
           // The loading indicator ends after the lookup in both the found and not-found cases.
           ViewModels.ViewModel.GlobalViewModel.Global.EndLoading();
        }

        private void CloseClick(object sender, RoutedEventArgs e)
        {
            Models.Settings.OpenGPSLocateSetting = false;
            SetClose();
        }
    }
}
