/*
 * Builds the settings page: the constructor binds a new SettingsViewModel as the data context,
 * then starts an async fetch of an ad picture. When AdService returns an entry, its picture
 * becomes the image source. For absolute URIs, the ImageOpened event reports a log entry and only
 * then attaches the hover handler, which opens the ad's link in the browser and reports again.
 * UserData records each entry to and exit from the page.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Ad;
using Weather.Mobile.ViewModels.ViewModel.Settings;

namespace Weather.Mobile.Views
{
    /// <summary>
    ///     设置页面
    /// </summary>
    public partial class Setting
    {
        private readonly SettingsViewModel _settingsViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Setting" /> class.
        /// </summary>
        public Setting()
        {
            InitializeComponent();

            _settingsViewModel = new SettingsViewModel();
            DataContext = _settingsViewModel;
            InitAdImage();
        }

        /// <summary>
        /// Called when a page becomes the active page in a frame.
        /// </summary>
        /// <param name="e">An object that contains the event data.</param>
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            Models.UserData.EnterPage();
        }

        /// <summary>
        /// Called just before the page is no longer the active page in a frame.
        /// </summary>
        /// <param name="e">An object that contains the event data.</param>
        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            // Paired with EnterPage in OnNavigatedTo; the name passed here is this page's type
            // name, "Setting".
            Models.UserData.LeavePage(GetType().Name);
        }

        private AdViewEntry UriEntry { get; set; }

        private async void InitAdImage()
        {
            UriEntry = await AdService.GetAdPic(); 
            // A null result leaves AdImage untouched, and nothing is reported.
            if (UriEntry != null)
            {
                AdImage.Source = new BitmapImage(new Uri(UriEntry.PicPath, UriEntry.LinkUriKind));
                // Relative pictures never attach ImageOpened, so they produce no log entries and
                // no link handler.
                AdImage.ImageOpened -= BImageImageOpened;
                if(UriEntry.LinkUriKind==UriKind.Absolute)
                    AdImage.ImageOpened += BImageImageOpened;
            }

        }


        private async void BImageImageOpened(object sender, RoutedEventArgs e)
        {
            // The link handler is attached only after the picture has loaded, so an image that
            // fails to open never launches the browser.
            AdImage.MouseEnter -= ImageAdMouseEnter;
            AdImage.MouseEnter += ImageAdMouseEnter;
            await AdService.ReportLog("1");
        }

        private async void ImageAdMouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            if (!string.IsNullOrEmpty(UriEntry.PicClickLink))
            {
                var task = new Microsoft.Phone.Tasks.WebBrowserTask();
                task.Uri=new Uri(UriEntry.PicClickLink,UriKind.Absolute);
                task.Show();
                await AdService.ReportLog("3");
            }

        }
    }
}
