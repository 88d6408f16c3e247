/*
 * Shows one living index taken from the application-wide state entry indexdetail, which the index
 * list page stores before navigating here, together with an advert image. InitAdImage fetches the
 * advert. For an absolute picture path it also hooks the image's load event. Once the image loads,
 * a log entry is reported, and touching the image opens its click link in the browser and reports
 * again.
 */
using System;
using Weather.Mobile.ViewModels.ViewEntity;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Weather.Mobile.ViewModels.ViewModel.Ad;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Tasks;
using Weather.Mobile.Models;
using System.Windows.Input;

namespace Weather.Mobile.Views
{
    public partial class IndexDetail : PhoneApplicationPage
    {
        public IndexDetail()
        {
            InitializeComponent();
        }

        #region Overrides of PhoneApplicationPage
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
            // The as cast leaves DataContext null if the entry holds another type.
            DataContext = PhoneApplicationService.Current.State["indexdetail"] as IndexViewEntity;
            InitAdImage();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }
        #endregion

        #region AdImage

        private AdViewEntry UriEntry
        {
            get;
            set;
        }

        /// <summary>
        /// The page shows before the advert arrives, and a null result leaves the image empty.
        /// </summary>
        private async void InitAdImage()
        {
            UriEntry = await AdService.GetAdPic();
            if (UriEntry != null)
            {
                AdImage.Source = new BitmapImage(new Uri(UriEntry.PicPath, UriEntry.LinkUriKind));
                // Relative paths never get the load handler, so their images are neither logged
                // nor clickable.
                AdImage.ImageOpened -= BImageImageOpened;
                if (UriEntry.LinkUriKind == UriKind.Absolute)
                {
                    AdImage.ImageOpened += BImageImageOpened;
                }
            }
        }

        private async void BImageImageOpened(object sender, RoutedEventArgs e)
        {
            AdImage.MouseEnter -= ImageAdMouseEnter;
            AdImage.MouseEnter += ImageAdMouseEnter;
            await AdService.ReportLog("1");
        }

        private async void ImageAdMouseEnter(object sender, MouseEventArgs e)
        {
            // Nothing opens and nothing is logged when the entry has no click link.
            if (!string.IsNullOrEmpty(UriEntry.PicClickLink))
            {
                var webBrowserTask = new WebBrowserTask();
                webBrowserTask.Uri = new Uri(UriEntry.PicClickLink, UriKind.Absolute);
                webBrowserTask.Show();
                await AdService.ReportLog("3");
            }
        }
        #endregion
    }
}
