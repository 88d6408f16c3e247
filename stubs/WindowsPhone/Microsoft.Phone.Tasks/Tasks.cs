// Stand-in for the phone's launchers (Microsoft.Phone.Tasks): each prints what the phone would
// open (the dialer, the SMS editor, the browser).
using System;

namespace Microsoft.Phone.Tasks
{
    public sealed class PhoneCallTask
    {
        public string PhoneNumber { get; set; }

        public void Show()
        {
            PhoneOutput.Print("call", PhoneNumber);
        }
    }

    public sealed class SmsComposeTask
    {
        public string Body { get; set; }

        public void Show()
        {
            PhoneOutput.Print("sms", Body);
        }
    }

    public sealed class WebBrowserTask
    {
        public Uri Uri { get; set; }

        public void Show()
        {
            PhoneOutput.Print("browser", Uri == null ? "" : Uri.OriginalString);
        }
    }
}
