using System;
using Microsoft.Phone.Notification;

namespace Weather.Mobile.Core.Helpers
{
    public class PushHelper
    {
        /// <summary>
        /// Finds the push channel by name, or opens a new one bound to toast notifications, and
        /// wires the handlers to it.
        /// </summary>
        public static void SetupChannel(string channelName,
            EventHandler<NotificationChannelUriEventArgs> uriUpdated,
            EventHandler<NotificationChannelErrorEventArgs> error,
            EventHandler<NotificationEventArgs> shellToast,
            EventHandler<HttpNotificationEventArgs> httpNotification)
        {
            var channel = HttpNotificationChannel.Find(channelName);
            bool isNew = channel == null;
            if (isNew)
            {
                channel = new HttpNotificationChannel(channelName);
            }
            channel.ChannelUriUpdated += uriUpdated;
            channel.ErrorOccurred += error;
            channel.ShellToastNotificationReceived += shellToast;
            channel.HttpNotificationReceived += httpNotification;
            if (isNew)
            {
                channel.Open();
                channel.BindToShellToast();
            }
        }
    }
}
