/*
 * Runs the phone app's lifecycle around one shared city dictionary in RequestContext. The static
 * constructor creates that dictionary empty, and on launch Global.Start fills it from a saved
 * file. Deactivation copies it into transient page state and to storage, and reactivation of a
 * process that was not kept in memory restores it from that state. Closing saves it again, sets up
 * the warning push channel if that setting is on, posts cached user data and refreshes tiles.
 * Every navigation to the main page is checked, and it is sent to the add-city page while the user
 * has no city.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Resources;
using System.Windows;
using System.Windows.Navigation;
using Windows.Phone.Speech.VoiceCommands;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Notification;
using Microsoft.Phone.Shell;
using Weather.Mobile.Common;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Tile;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.MetaData;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Weather.Mobile.ViewModels.ViewModel.Tile;
using UserData = Weather.Mobile.Models.UserData;

namespace Weather.Mobile
{
    public partial class App
    {
        private bool phoneApplicationInitialized;
        public string ApplicationDataStatus { get; set; }
        private readonly Global _global = new Global();
        public PhoneApplicationFrame RootFrame { get; private set; }

        static App()
        {
            // Runs before any instance code, so Global.Start, which calls Add on this dictionary,
            // always finds it created.
            RequestContext.CityCollection = new Dictionary<string, CityContext>();
        }

        public App()
        {
            // Subscribed before the other constructor steps, so an exception they let through
            // reaches the handler.
            UnhandledException += Application_UnhandledException;
            InitializeComponent();
            InitializePhoneApplication();
            // This is async void, so the constructor does not wait for the voice commands to
            // install.
            InitializeVoiceCommands();

            if (Debugger.IsAttached)
            {

                Current.Host.Settings.EnableFrameRateCounter = true;

                // With idle detection disabled the app keeps running while the phone sits idle
                // under the debugger.
                PhoneApplicationService.Current.UserIdleDetectionMode = IdleDetectionMode.Disabled;
            }
        }

        private void Application_Launching(object sender, LaunchingEventArgs e)
        {
            MetaDataViewModel.SetAppKey(); //设置基础API App Key
            // Start is async void, so cities may still be loading from the file after Launching
            // returns.
            _global.Start();

            _global.SetSinaWeibo();
            
            new TileScheduleViewModel().StartPeriodicAgent();//启动Agent
            UserData.Clear();
        }

        private void Application_Activated(object sender, ActivatedEventArgs e)
        {
            // A preserved instance still holds its in-memory dictionary, so there is nothing to
            // restore.
            if (e.IsApplicationInstancePreserved)
                return;

            if (PhoneApplicationService.Current.State.ContainsKey("ApplicationDataObject"))
            {
                // The as cast yields null if the stored object is not this dictionary type, which
                // leaves CityCollection null.
                RequestContext.CityCollection = PhoneApplicationService.Current.State["ApplicationDataObject"] as Dictionary<string, CityContext>;
            }
        }

        private void Application_Deactivated(object sender, DeactivatedEventArgs e)
        {
            // The dictionary can be null after a restore, so it is saved only when present.
            if (RequestContext.CityCollection != null)
            {
                PhoneApplicationService.Current.State["ApplicationDataObject"] = RequestContext.CityCollection;
                _global.SaveToIsolatedStorage();
            }
             
            // Unlike Closing, this call passes no argument.
            UserData.PostUserData();

        }
        
        private static async void InitializeVoiceCommands()
        {
            try
            {
                const string voiceCommandDefinitionFileName = "VoiceCommand.xml";
                string path = Windows.ApplicationModel.Package.Current.InstalledLocation.Path;
                var uriString = String.Format("file://{0}/{1}", path, voiceCommandDefinitionFileName);
                await VoiceCommandService.InstallCommandSetsFromFileAsync(new Uri(uriString));
            }
            catch (Exception)
            {
            }
          
        }

        private void Application_Closing(object sender, ClosingEventArgs e)
        {
            // With no cities nothing is written, so the weather.txt already saved stays as it was.
            if (RequestContext.CityCollection.Count > 0)
            {
                _global.SaveToIsolatedStorage();
            }
            // An exception in any step below skips the steps after it, and the empty catch then
            // lets closing go on.
            try
            {
                var settings = new SettingsViewModel();
                // 预警消息推送
                if (settings.IsAutoWarningSetting)
                {
                    PushHelper.SetupChannel("WeatherChannel",
                        httpChannel_ChannelUriUpdated,
                        httpChannel_ErrorOccurred,
                        httpChannel_ShellToastNotificationReceived,
                        httpChannel_HttpNotificationReceived);
                }
                 
                UserData.PostUserData(true); //关闭App时，发送已经缓存的UserData

                TileHelper.UpdateTiles();
                new TileScheduleViewModel().StartPeriodicAgent();
            }
            catch (Exception)
            {

            }
            
        }
        private void RootFrame_NavigationFailed(object sender, NavigationFailedEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }
        private void Application_UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            if (Debugger.IsAttached)
            {
                Debugger.Break();
            }
        }

        private void InitializePhoneApplication()
        {
            if (phoneApplicationInitialized)return;
            // TransitionFrame is the Windows Phone Toolkit frame that plays page transition
            // animations.
            RootFrame = new TransitionFrame();
            // RootVisual is not set until the first navigation completes, and
            // CompleteInitializePhoneApplication then detaches itself so it runs once.
            RootFrame.Navigated += CompleteInitializePhoneApplication;
            RootFrame.NavigationFailed += RootFrame_NavigationFailed;
            RootFrame.Navigating += RootFrame_Navigating;

            phoneApplicationInitialized = true;
        }

        private void CompleteInitializePhoneApplication(object sender, NavigationEventArgs e)
        {
            if (RootVisual != RootFrame)
                RootVisual = RootFrame;

            RootFrame.Navigated -= CompleteInitializePhoneApplication;
        }

        void RootFrame_Navigating(object sender, NavigatingCancelEventArgs e)
        {
            // Contains also matches URIs with a query, such as "/MainPage.xaml?city=5" from
            // GpsTip.
            if (!e.Uri.ToString().Contains("MainPage.xaml")) return;
           var myCity = MyCityViewEntity.GetMyCity();
           var hasCity = myCity.Any();
           if (!hasCity)
            {
                // The new navigation is queued through the dispatcher, so it starts after this
                // Navigating handler has returned and the main page load has been cancelled.
                e.Cancel = true;
                RootFrame.Dispatcher.BeginInvoke(() =>
                {
                    RootFrame.Navigate(new Uri("/Views/AddCity.xaml", UriKind.Relative));
                });
          }
        }
     

        void httpChannel_ShellToastNotificationReceived(object sender, NotificationEventArgs e)
        {
            var test = string.Empty;

            // Appends one "key : value" line per toast field to a string that is never read
            // outside this method.
            foreach (var key in e.Collection.Keys)
            {
                test += key + " : " + e.Collection[key] + Environment.NewLine;
            }
 
        }

        void httpChannel_ChannelUriUpdated(object sender, NotificationChannelUriEventArgs e)
        {
            // Saves the URI the push service assigns to the channel; the handler runs again
            // whenever that URI changes.
            Models.Settings.ChannelUri = e.ChannelUri.OriginalString;
        }

        void httpChannel_HttpNotificationReceived(object sender, HttpNotificationEventArgs e)
        {
 
            // Reads the raw notification body to its end and then disposes the reader.
            using (var reader = new StreamReader(e.Notification.Body))
            {
                reader.ReadToEnd();
            }
  
        }
        void httpChannel_ErrorOccurred(object sender, NotificationChannelErrorEventArgs e)
        {
        }

    }
}
