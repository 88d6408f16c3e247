// Stand-in for the phone's push notification channel (Microsoft.Phone.Notification): opening a
// channel gets it a URI on the push service, reported through ChannelUriUpdated. No notification
// is ever pushed here.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows;

namespace Microsoft.Phone.Notification
{
    public class NotificationChannelUriEventArgs : EventArgs
    {
        internal NotificationChannelUriEventArgs(Uri uri)
        {
            ChannelUri = uri;
        }

        public Uri ChannelUri { get; private set; }
    }

    public class NotificationChannelErrorEventArgs : EventArgs
    {
    }

    public class NotificationEventArgs : EventArgs
    {
        public IDictionary<string, string> Collection { get; internal set; }
    }

    public class HttpNotification
    {
        public Stream Body { get; internal set; }
    }

    public class HttpNotificationEventArgs : EventArgs
    {
        public HttpNotification Notification { get; internal set; }
    }

    public class HttpNotificationChannel
    {
        /// <summary>This run's open channels (the phone forgets them when the app starts again).</summary>
        internal static readonly List<HttpNotificationChannel> channels = new List<HttpNotificationChannel>();

        public HttpNotificationChannel(string channelName)
        {
            ChannelName = channelName;
        }

        public string ChannelName { get; private set; }
        public Uri ChannelUri { get; private set; }

        public event EventHandler<NotificationChannelUriEventArgs> ChannelUriUpdated;
        public event EventHandler<NotificationChannelErrorEventArgs> ErrorOccurred;
        public event EventHandler<NotificationEventArgs> ShellToastNotificationReceived;
        public event EventHandler<HttpNotificationEventArgs> HttpNotificationReceived;

        /// <summary>An open channel of this app with that name, or null.</summary>
        public static HttpNotificationChannel Find(string channelName)
        {
            return channels.FirstOrDefault(c => c.ChannelName == channelName);
        }

        public void Open()
        {
            if (channels.Contains(this))
                throw new InvalidOperationException("The channel is already open.");
            channels.Add(this);
            ChannelUri = new Uri("http://push.example/channel/" + Uri.EscapeDataString(ChannelName) + "/" + Guid.NewGuid().ToString("N"));
            PhoneOutput.Print("push", "channel " + ChannelName + " opened: " + ChannelUri);
            Deployment.Current.Dispatcher.BeginInvoke(() => ChannelUriUpdated?.Invoke(this, new NotificationChannelUriEventArgs(ChannelUri)));
        }

        public void BindToShellToast()
        {
        }
    }
}
