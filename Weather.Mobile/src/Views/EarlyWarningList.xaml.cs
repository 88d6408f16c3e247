/*
 * Lists warnings through a new MyCityViewModel that is bound as DataContext on every arrival. The
 * warnings come from the city named in the "city" query string or, when there is none, from the
 * user's own cities. Tapping an entry stores that city entity in application state under
 * "warningcity" and navigates to the details page, which reads it back. Refresh asks the current
 * RequestContext's City to update.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
using System.Windows.Media.Imaging;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Views
{
    public partial class EarlyWarningList : PhoneApplicationPage
    {
        public EarlyWarningList()
        {
            InitializeComponent();
        }

        protected override async void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();

            MyCityViewModel viewModel = new MyCityViewModel();

            // The query-string branch is awaited before binding, so DataContext is set only after
            // the list is filled. The other branch runs synchronously.
            if (NavigationContext.QueryString.ContainsKey("city"))
            {
                await viewModel.SetCityWarningList(NavigationContext.QueryString["city"]);
            }
            else
            {
                viewModel.SetMyCityWarningList();
            }

            DataContext = viewModel;

            //刷新后没有预警消息展示提示
            if (ContentList.Items == null || ContentList.Items.Count <= 0)
            {
                // Nothing on this page hides ShowContent again once it has been shown.
                ShowContent.Visibility = Visibility.Visible;
            }
        }
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.LeavePage(this.GetType().Name);
        }

        private void RefreshWeatherClick(object sender, EventArgs e)
        {
            RequestContext.Current.City.Update();
        }

        private void ContentListSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = sender as ListBox;
            // Setting SelectedIndex back to -1 at the end raises this handler again. This check
            // ignores that call, and the reset lets the same entry be tapped twice.
            if (list.SelectedIndex == -1)
                return;

            var city = list.SelectedItem as ViewModels.ViewEntity.MyCityViewEntity;
            var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            Uri uri = new Uri("/Views/EarlyWarningDetails.xaml", UriKind.Relative);

            // State is written before Navigate so that the details page finds the city when it
            // arrives.
            PhoneApplicationService.Current.State["warningcity"] = city;
            rootFrame.Navigate(uri);
                
            list.SelectedIndex = -1;
        }

        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            // A failed warning image falls back to the bundled default icon.
            var img = sender as Image;
            img.Source = new BitmapImage(new Uri("../Assets/Warning/0000.png", UriKind.Relative));
        }
    }
}
