/*
 * Shows the warnings of one city, read from the PhoneApplicationService state entry "warningcity"
 * that the list page writes before it navigates here. On arrival the page reloads the city's name
 * from its Id, records the first warning's Icon in UserData, binds the city as DataContext and
 * starts loading an ad picture. The ad only becomes touchable once a picture with an absolute URI
 * has finished loading. A relative picture, or one that never loads, has no touch handler and
 * sends no report.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Ad;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Tasks;
using Weather.Mobile.Models;

namespace Weather.Mobile.Views
{
    public partial class EarlyWarningDetails : PhoneApplicationPage
    {
        public EarlyWarningDetails()
        {
            InitializeComponent();
        }

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();

            var city = PhoneApplicationService.Current.State["warningcity"] as ViewModels.ViewEntity.MyCityViewEntity;
            // The state entry must hold a MyCityViewEntity, because the cast result is used
            // directly. CityName is rebuilt from Id so the binding shows the name GetCityName
            // gives for it.
            city.CityName = ViewModels.ViewEntity.MyCityViewEntity.GetCityName(city.Id);

            // Only the first warning's Icon is recorded, and a null or empty list records nothing.
            if (city.Warnings != null && city.Warnings.Count>0)
            {
                UserData.PreviewEarlyWaringIds.Add(city.Warnings[0].Icon);
            }

            DataContext = city;

            InitAdImage();
        }
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.LeavePage(this.GetType().Name);
        }

        #region 广告

        private AdViewEntry UriEntry { get; set; }

        /// <summary>
        /// Being async void, this is not awaited, so the picture can appear after the page is
        /// shown. If GetAdPic yields null, the image keeps its XAML source.
        /// </summary>
        private async void InitAdImage()
        {
            UriEntry = await AdService.GetAdPic();

            if (UriEntry != null)
            {
                AdImage.Source = new BitmapImage(new Uri(UriEntry.PicPath, UriEntry.LinkUriKind));

                AdImage.ImageOpened -= BImageImageOpened;
                if (UriEntry.LinkUriKind == UriKind.Absolute)
                    AdImage.ImageOpened += BImageImageOpened;
            }
        }

        /// <summary>
        /// 缓冲完成，记录下缓冲成功
        /// </summary>
         private async void BImageImageOpened(object sender, System.Windows.RoutedEventArgs e)
        {
            // The touch handler is attached only here, after a successful load, so a blank ad
            // cannot open a link. Report "1" follows.
            AdImage.MouseEnter -= ImageAdMouseEnter;
            AdImage.MouseEnter += ImageAdMouseEnter;
            await AdService.ReportLog("1");
        }

        private async void ImageAdMouseEnter(object sender, MouseEventArgs e)
        {
            // An empty link does nothing and sends no report. Otherwise the browser opens first
            // and report "3" is sent afterwards.
            if (string.IsNullOrEmpty(UriEntry.PicClickLink)) return;

            WebBrowserTask webBrowserTask = new WebBrowserTask();
            webBrowserTask.Uri = new Uri(UriEntry.PicClickLink, UriKind.Absolute);
            webBrowserTask.Show();

            await AdService.ReportLog("3");
        }

        #endregion

        /// <summary>
        /// Any warning image that fails to load is swapped for the bundled default icon, using a
        /// path relative to the page.
        /// </summary>
        private void Image_ImageFailed(object sender, ExceptionRoutedEventArgs e)
        {
            var img = sender as Image;
            img.Source = new BitmapImage(new Uri("../Assets/Warning/0000.png", UriKind.Relative));
        }
    }
}
