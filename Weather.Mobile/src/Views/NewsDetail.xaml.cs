/*
 * Shows one news article, chosen by the id in the query string, and then an ad image once the
 * article has loaded. OnNavigatedTo fetches the article asynchronously. On a null result it shows
 * a network toast and stops without binding anything or loading the ad. InitAdImage then fetches
 * the ad entry, and only for an absolute image URI it hooks ImageOpened. ImageOpened logs a view
 * and hooks MouseEnter, which opens the ad link in the browser.
 */
using System;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Navigation;
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Tasks;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Ad;

namespace Weather.Mobile.Views
{
    public partial class NewsDetail
    {
        public NewsDetail()
        {
            InitializeComponent();
        }

        #region 页面上下文
        protected async override void OnNavigatedTo(NavigationEventArgs e)
        {
            GlobalViewModel.Global.StartLoading();

            
            var currentnewsId = NavigationContext.QueryString["id"];
            UserData.StcStartTime.Push(DateTime.Now);
            var news = await WeatherMediaFactory.GetNewsDetails(currentnewsId);
            if (news == null)
            {
                var toast = new ToastPrompt
                {
                    Title = "网络连接不可用",
                    Height = 60
                };
                toast.Show();
                GlobalViewModel.Global.EndLoading();
                return;
            }
            DataContext = news;
            GlobalViewModel.Global.EndLoading();
            InitAdImage();
        }
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }
        #endregion
        private AdViewEntry UriEntry { get; set; }
        private async void BImageImageOpened(object sender, RoutedEventArgs e)
        {
            // MouseEnter is hooked only after the image has opened, so UriEntry is already set
            // when ImageAdMouseEnter runs.
            AdImage.MouseEnter -= ImageAdMouseEnter;
            AdImage.MouseEnter += ImageAdMouseEnter;
            await AdService.ReportLog("1");
        }
        private async void ImageAdMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            // An entry without a click link stays inert and nothing is logged for it.
            if (string.IsNullOrEmpty(UriEntry.PicClickLink))
            {
                return;
            }
            var browserTask = new WebBrowserTask();
            browserTask.Uri = new Uri(UriEntry.PicClickLink, UriKind.Absolute);
            browserTask.Show();
            await AdService.ReportLog("3");
        }


        private async void InitAdImage()
        {
            UriEntry = await AdService.GetAdPic();
            if (UriEntry != null)
            {
                AdImage.Source = new BitmapImage(new Uri(UriEntry.PicPath, UriEntry.LinkUriKind));
                // An image with a relative URI is shown but never hooked, so it is neither logged
                // nor clickable.
                AdImage.ImageOpened -= BImageImageOpened;
                if (UriEntry.LinkUriKind == UriKind.Absolute)
                {
                    AdImage.ImageOpened += BImageImageOpened;
                }
            }

        }
    }
}
