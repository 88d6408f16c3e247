/*
 * Lets the user switch the living index list between today, tomorrow and the day after, and open
 * one index's details. The three day buttons share one highlight routine that swaps two brushes.
 * Each button also tells the current city's index data which day to show. Picking a list item
 * stores it under indexdetail in the application-wide state and navigates to the detail page.
 */
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Windows;
using System.Windows.Controls;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using System.Windows.Media;

namespace Weather.Mobile.Views
{
    public partial class Indexes : PhoneApplicationPage
    {
        /// <summary>
        /// _bg and _fg swap roles: unselected buttons use _fg as background and _bg as text, and
        /// the selected button the reverse.
        /// </summary>
        private readonly Brush _bg = new SolidColorBrush(Color.FromArgb(220, 255, 255, 255));
        private readonly Brush _fg = new SolidColorBrush(Color.FromArgb(255, 2, 42, 86));

        public Indexes()
        {
            InitializeComponent();
            Loaded += Indexes_Loaded;
        }

        private void Indexes_Loaded(object sender, RoutedEventArgs e)
        {
            // Today is highlighted when the page loads.
            SetButtonStyle(0);
        }

        public void SetButtonStyle(int index)
        {
            // The index must be 0, 1 or 2, in this order: today, tomorrow, the day after.
            var buttons = new[] { btnToday, btnTomorrow, btnAcquired };

            foreach (var button in buttons)
            {
                button.Background = _fg;
                button.Foreground = _bg;
            }

            buttons[index].Background = _bg;
            buttons[index].Foreground = _fg;
        }

        private void TodayMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            SetButtonStyle(0);
            RequestContext.Current.City.WeatherDataObject.Index.ToToday();
        }

        private void TomorrowMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            SetButtonStyle(1);
            RequestContext.Current.City.WeatherDataObject.Index.ToTomorrw();
        }

        private void AcquiredMouseLeftButtonDown(object sender, RoutedEventArgs e)
        {
            SetButtonStyle(2);
            RequestContext.Current.City.WeatherDataObject.Index.ToAcquired();
        }

        private void IndexSelectChanged(object sender, SelectionChangedEventArgs e)
        {
            var list = (ListBox)sender;
            // -1 arrives when the selection is cleared, including by the reset below.
            if (list.SelectedIndex == -1)
            {
                return;
            }
            var selectedItem = list.SelectedItem as IndexViewEntity;
            if (selectedItem == null)
            {
                return;
            }
            PhoneApplicationFrame rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            PhoneApplicationService.Current.State["indexdetail"] = selectedItem;
            rootFrame.Navigate(new Uri("/Views/IndexDetail.xaml", UriKind.Relative));
            // Clearing the selection lets the same item be picked again. It re-enters this handler
            // with -1, which returns early.
            list.SelectedIndex = -1;
        }
    }
}
