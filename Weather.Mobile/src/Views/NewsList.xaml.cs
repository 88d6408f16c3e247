/*
 * Handles taps in the news list. An ordinary item opens NewsDetail with its Id, while the "更多"
 * item with an empty Id asks for the next page of news instead. The current page number is read
 * from spCurrentNum's DataContext.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.Views
{
    public partial class NewsList
    {
        public NewsList()
        {
            InitializeComponent();
        }

        private void SelectNewsChanged(object sender, SelectionChangedEventArgs e)
        {
            var newsList = (ListBox)sender;
            if (newsList.SelectedIndex == -1)
            {
                return;
            }
            
            var news = newsList.SelectedItem as News;
            if (news == null)
            {
                return;
            }
            if (news.Title == "更多" && news.Id == "")
            {
                OnLinkMoreNews(null,null);
                newsList.SelectedIndex = -1;
                return;
            }
            // Navigates through the application's root frame rather than through this page's
            // NavigationService.
            var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri(@"/Views/NewsDetail.xaml?id=" + news.Id, UriKind.Relative);
            rootFrame.Navigate(uri);
            newsList.SelectedIndex = -1;
        }

        private void OnLinkMoreNews(object sender, System.Windows.RoutedEventArgs e)
        {
            string strPage = spCurrentNum.DataContext as string;
            // The page number is the bound string plus one, so "2" gives 3. A null DataContext
            // converts to 0 and requests page 1.
            int pagenum=Convert.ToInt32(strPage)+1;
            this.Dispatcher.BeginInvoke(() => ViewModels.RequestContext.Current.City.OnlyUpdateNews(pagenum));
        }

        private void Image_ImageFailed(object sender, System.Windows.ExceptionRoutedEventArgs e)
        {

        }

    }
}
