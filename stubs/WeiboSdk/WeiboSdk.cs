// Stand-in for the Sina Weibo SDK (sign-in and sharing), the members the app calls. No Weibo
// service is reached: sharing prints what would be posted on the phone's output ("[weibo] ...")
// and reports it sent when a sign-in token is given; sign-in is the AuthenticationView page.
using System;
using Microsoft.Phone;

namespace WeiboSdk
{
    /// <summary>The app's Weibo registration (set by the app at start).</summary>
    public static class SdkData
    {
        public static string AppKey { get; set; }

        public static string AppSecret { get; set; }

        public static string RedirectUri { get; set; }
    }

    /// <summary>
    /// Result codes, under both sets of names the app's parts use.
    /// </summary>
    public enum SdkErrCode
    {
        Success,
        CONNECT_ERROR,
        SERVER_ERROR,
        OK = Success,
        NetWork = CONNECT_ERROR,
        UnKown = SERVER_ERROR
    }

    public class SdkAuthError
    {
        public SdkErrCode errCode { get; set; }

        public string specificCode { get; set; }
    }

    /// <summary>A sign-in's token and its lifetime in seconds.</summary>
    public class SdkAuth2Res
    {
        public string accesssToken { get; set; }

        public string expriesIn { get; set; }
    }

    public class SendCompletedEventArgs : EventArgs
    {
        public bool IsSendSuccess { get; set; }

        public SdkErrCode ErrorCode { get; set; }
    }

    /// <summary>A post with an optional picture (a file in isolated storage).</summary>
    public class SdkShare
    {
        public string AccessToken { get; set; }

        public string PicturePath { get; set; }

        public string Message { get; set; }

        public event EventHandler<SendCompletedEventArgs> Completed;

        public void Show()
        {
            bool signedIn = !string.IsNullOrEmpty(AccessToken);
            if (signedIn)
                PhoneOutput.Print("weibo", Message + (string.IsNullOrEmpty(PicturePath) ? "" : " [" + PicturePath + "]"));
            Completed?.Invoke(this, new SendCompletedEventArgs { IsSendSuccess = signedIn, ErrorCode = signedIn ? SdkErrCode.Success : SdkErrCode.SERVER_ERROR });
        }
    }
}
