// Stand-in for the Weibo SDK's sign-in page: no Weibo account is reached. "登录" signs in with a
// new token valid for a day and goes back; "取消" reports the sign-in cancelled.
using System;
using System.Windows;
using Microsoft.Phone.Controls;

namespace WeiboSdk.PageViews
{
    public class AuthenticationView : PhoneApplicationPage
    {
        public static Action<bool, SdkAuthError, SdkAuth2Res> OAuth2VerifyCompleted { get; set; }

        public static EventHandler OBrowserCancelled { get; set; }

        public AuthenticationView()
        {
            Application.LoadComponent(this, new Uri("/WeiboSdk;component/PageViews/AuthenticationView.xaml", UriKind.Relative));
        }

        void SignIn(object sender, RoutedEventArgs e)
        {
            NavigationService.GoBack();
            OAuth2VerifyCompleted?.Invoke(true, new SdkAuthError { errCode = SdkErrCode.OK }, new SdkAuth2Res { accesssToken = Guid.NewGuid().ToString("N"), expriesIn = "86400" });
        }

        void Cancel(object sender, RoutedEventArgs e)
        {
            OBrowserCancelled?.Invoke(this, EventArgs.Empty);
        }
    }
}
