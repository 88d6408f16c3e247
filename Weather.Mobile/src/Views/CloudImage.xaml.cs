/*
 * Plays the cloud images as an animation. Items in lbImage are string pairs whose Value is an
 * image URI, and lbTime holds the time labels, which are kept at the same selected index. On the
 * first Loaded event the first image and time are shown. The play button starts a timer; each tick
 * moves to the next image, syncs the time list and shows that image. At the last image it goes
 * back to the first, shows the play button again and stops.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Views
{
    public partial class CloudImage : PhoneApplicationPage
    {
        public CloudImage()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            // The first frames advance every 0.1 seconds, until DTimerTick switches to a slower
            // interval.
            _dTimer.Interval = TimeSpan.FromSeconds(0.1);
            _dTimer.Tick += DTimerTick;
            Loaded += CloudPartLoaded;
        }

        private readonly System.Windows.Threading.DispatcherTimer _dTimer = new System.Windows.Threading.DispatcherTimer();
        private bool _isNewPageInstance;

        /// <summary>
        /// Shows the first image without changing lbImage's selection, and selects the first time
        /// label.
        /// </summary>
        public void PropertyChange()
        {
            if (lbImage.Items.Count > 0)
                SingleImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(((System.Collections.Generic.KeyValuePair<string, string>)lbImage.Items.FirstOrDefault()).Value, UriKind.RelativeOrAbsolute));
            if (lbTime.Items.Count > 0)
                lbTime.SelectedIndex = 0;
        }
        
        void CloudPartLoaded(object sender, RoutedEventArgs e)
        {
            // Loaded can fire again when the page is shown again, so the flag limits the reset to
            // the first load.
            if (_isNewPageInstance)
            {
                PropertyChange();
            }
            _isNewPageInstance = false;
        }

        private void DTimerTick(object sender, object e)
        {  
            if (lbImage.Items.Count == 0) return;

            // When a tick starts with the second image selected, the timer restarts at 0.5
            // seconds. Only the first steps run at 0.1 seconds, and later plays keep the
            // 0.5-second interval.
            if (lbImage.SelectedIndex == 1)
            {
                var dispatcherTimer = (System.Windows.Threading.DispatcherTimer)sender;
                dispatcherTimer.Stop();
                dispatcherTimer.Interval = TimeSpan.FromSeconds(0.5);
                dispatcherTimer.Start();
            }

            // With five images, a tick at index 4 pauses 0.3 seconds, selects index 0, shows the
            // play button and stops the timer.
            if (lbImage.SelectedIndex == lbImage.Items.Count - 1)
            {
                Thread.Sleep(TimeSpan.FromSeconds(0.3));
                lbImage.SelectedIndex = 0;
                playImage.Visibility = Visibility.Visible;
                _dTimer.Stop();
            }

            else
            {
                lbImage.SelectedIndex = lbImage.SelectedIndex + 1;
            }
            // Keeps the time label in step with the image index before the image is loaded.
            lbTime.SelectedIndex = lbImage.SelectedIndex;
            SingleImage.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri(((System.Collections.Generic.KeyValuePair<string, string>)lbImage.SelectedItem).Value, UriKind.RelativeOrAbsolute));
        }

        private void ButtonClick(object sender, RoutedEventArgs e)
        {
            // Playback continues from the current selection, and the play overlay is hidden until
            // DTimerTick shows it again at the end.
            _dTimer.Start();
            playImage.Visibility = Visibility.Collapsed;
        }
    }
}
