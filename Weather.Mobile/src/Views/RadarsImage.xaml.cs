/*
 * Plays a radar image sequence held in lbImage as key/value pairs whose Value is an absolute GIF
 * URI, and keeps lbTime at the same index. The play button starts a DispatcherTimer, and each tick
 * moves the selection forward and loads that frame into SingleImage. After the last frame the
 * sequence goes back to the first, the play button reappears and the timer stops.
 */
using System;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using ImageTools;
using ImageTools.IO;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Views
{
    public partial class RadarsImage
    {
        /// <summary>
        /// Makes the first frame get set up only on the first Loaded event, not when the page loads
        /// again after navigating back.
        /// </summary>
        private bool _isNewPageInstance;
        private readonly System.Windows.Threading.DispatcherTimer _dTimer = new System.Windows.Threading.DispatcherTimer();
        public RadarsImage()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            _dTimer.Interval = TimeSpan.FromSeconds(0.1);
            _dTimer.Tick += DTimerTick;
            Loaded += RadarsPartLoaded;
        }

        public void PropertyChange()
        {
            if (lbImage.Items.Count > 0)
            {
                SingleImage.Source = GetGifImage(((System.Collections.Generic.KeyValuePair<string, string>) lbImage.Items.FirstOrDefault()).Value);
            }
            if (lbTime.Items.Count > 0)
            {
                lbTime.SelectedIndex = 0;
            }
        }


        private void RadarsPartLoaded(object sender, RoutedEventArgs e)
        {
            if (_isNewPageInstance)
            {
                PropertyChange();
            }

            _isNewPageInstance = false;
        }

        private void DTimerTick(object sender, object e)
        {
            if (lbImage.Items.Count == 0)
            {
                return;
            }
            // Reaching index 1 changes the interval from 0.1 s to 0.5 s. Nothing sets it back, so
            // later runs also tick every 0.5 s.
            if (lbImage.SelectedIndex == 1)
            {
                var dispatcherTimer = (System.Windows.Threading.DispatcherTimer) sender;
                dispatcherTimer.Stop();
                dispatcherTimer.Interval = TimeSpan.FromSeconds(0.5);
                dispatcherTimer.Start();
            }
            // With five frames, a tick at index 4 waits 0.3 s, goes back to frame 0 and stops the
            // timer. The lines below then show frame 0.
            if (lbImage.SelectedIndex == lbImage.Items.Count - 1)
            {
                Thread.Sleep(TimeSpan.FromSeconds(0.3));
                lbImage.SelectedIndex = 0;
                playImage.Visibility = Visibility.Visible;
                _dTimer.Stop();
            }
            else
            {
                lbImage.SelectedIndex += 1;
            }

            lbTime.SelectedIndex = lbImage.SelectedIndex;
            SingleImage.Source = GetGifImage(((System.Collections.Generic.KeyValuePair<string, string>) lbImage.SelectedItem).Value);
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            _dTimer.Start();
            playImage.Visibility = Visibility.Collapsed;
        }

        private ExtendedImage GetGifImage(string path)
        {
            // Registers the GIF decoder so that ExtendedImage can decode the GIF frames.
            Decoders.AddDecoder<ImageTools.IO.Gif.GifDecoder>();
            return new ExtendedImage
            {
                UriSource = new Uri(path, UriKind.Absolute),
            };
        }

    }
}
