/*
 * Runs the share page. The text-message option navigates to ShareSms. The microblog option shares
 * directly when SettingsViewModel holds an unexpired access token. Otherwise it registers this
 * page's completion and cancel callbacks on the SDK's AuthenticationView and navigates to that
 * login page. A successful login stores the token and its expiry and then opens sharing, while
 * cancelling navigates back.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using WeiboSdk;
using WeiboSdk.PageViews;

namespace Weather.Mobile.Views
{
    /// <summary>
    /// 分享页面
    /// </summary>
    public partial class Share
    {
        private readonly ViewModels.ViewModel.Share.ShareViewModel _shareViewModel;

        /// <summary>
        /// Initializes a new instance of the <see cref="Share" /> class.
        /// </summary>
        public Share()
        {
            InitializeComponent();

            _shareViewModel = new ViewModels.ViewModel.Share.ShareViewModel();
        }

        private void SmsClick(object sender, MouseButtonEventArgs e)
        {
            NavigationService.Navigate(new Uri("/Views/ShareSms.xaml", UriKind.Relative));
        }

        private void SinaWeiboClick(object sender, MouseButtonEventArgs e)
        {
            // A missing token, or one whose expiry is now or already past, forces a new login.
            if (SettingsViewModel.SinaWeiboAccessTokenExpireTime <=
                DateTime.Now || string.IsNullOrEmpty(SettingsViewModel.SinaWeiboAccessToken))
            {
                // The callbacks are static on AuthenticationView, so they are set before
                // navigating and replace any earlier ones.
                AuthenticationView.OAuth2VerifyCompleted = VerifyBack;
                AuthenticationView.OBrowserCancelled = CancleEvent;
                Deployment.Current.Dispatcher.BeginInvoke(
                    () => NavigationService.Navigate(new Uri("/WeiboSdk;component/PageViews/AuthenticationView.xaml",
                        UriKind.Relative)));
            }
            else
            {
                _shareViewModel.ShowSharePage();
            }
        }

        private void VerifyBack(bool isSucess, SdkAuthError errCode, SdkAuth2Res response)
        {
            if (errCode.errCode == SdkErrCode.OK)
            {
                //Success
                if (response != null)
                {
                    SettingsViewModel.SinaWeiboAccessToken = response.accesssToken;
                    // expriesIn is a count of seconds; for example, "3600" read at 10:00 gives an
                    // expiry of 11:00.
                    SettingsViewModel.SinaWeiboAccessTokenExpireTime = DateTime.Now.AddSeconds(int.Parse(response.expriesIn));
                }

                // Runs on OK even when response is null, in which case the stored token stays
                // unchanged.
                _shareViewModel.ShowSharePage();
            }
            else if (errCode.errCode == SdkErrCode.NetWork)
                Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show("检查网络"));
            else if (errCode.errCode == SdkErrCode.UnKown)
                Deployment.Current.Dispatcher.BeginInvoke(() => MessageBox.Show("服务器返回错误，错误代码:" + errCode.specificCode));
        }

        private void CancleEvent(object sender, EventArgs e)
        {
            Deployment.Current.Dispatcher.BeginInvoke(() => NavigationService.GoBack());
        }
    }
}
