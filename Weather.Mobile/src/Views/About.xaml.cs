/*
 * The about page's handlers each read the Content text of the tapped HyperlinkButton and pass it
 * to a phone task, and the page reports entering and leaving to UserData.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Tasks;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Weather.Mobile.Models;

namespace Weather.Mobile.Views
{
    public partial class About : PhoneApplicationPage
    {
        public About()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Dials whatever text the button shows; the cast throws if this handler is attached to any
        /// control other than a HyperlinkButton.
        /// </summary>
        private void CallPhoneClick(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = (HyperlinkButton)sender;
            var task = new PhoneCallTask
            {
                PhoneNumber = btn.Content.ToString()
            };
            task.Show();
        }

        /// <summary>
        /// The button text must be an absolute URI, otherwise the Uri constructor throws before the
        /// browser opens.
        /// </summary>
        private void LinkWeatherClick(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = (HyperlinkButton)sender;
            var weatherTask = new WebBrowserTask
            {
                Uri = new Uri(btn.Content.ToString(), UriKind.Absolute)
            };
            weatherTask.Show();
        }

        /// <summary>
        /// Same steps as LinkWeatherClick: the button's text is opened in the web browser.
        /// </summary>
        private void WeiBoClick(object sender, RoutedEventArgs e)
        {
            HyperlinkButton btn = (HyperlinkButton)sender;
            var weiboTask = new WebBrowserTask
            {
                Uri = new Uri(btn.Content.ToString(), UriKind.Absolute)
            };
            weiboTask.Show();
        }

        #region Views
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            UserData.EnterPage();
        }

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            // Passes this page's type name, About, when the user leaves the page.
            UserData.LeavePage(this.GetType().Name);
        }
        #endregion
    }
}
