/*
 * Shows a month calendar whose app-bar buttons step back, step forward or return to today through
 * the calendar control. Tapping a day loads that day's almanac asynchronously. When an almanac
 * comes back, its date string and weekday are filled in from a Chinese calendar conversion, and it
 * is shown in a centred single popup. Page entry and exit are reported to UserData, the exit with
 * the page's type name.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using System.Windows.Media;
using WPControls.ExpertLib.ChinaSpecial;
using Weather.Mobile.ViewModels.ViewModel.Calendar;
using Weather.Mobile.Models;
using Weather.Mobile.Controls;
using System.Windows.Media.Animation;
using Weather.Mobile.ViewModels;
using System.Windows.Resources;

namespace Weather.Mobile.Views
{
    public partial class Calendar : Microsoft.Phone.Controls.PhoneApplicationPage
    {
        #region Constructors
        /// <summary>
        /// Constructor.
        /// </summary>
        public Calendar()
        {
            InitializeComponent();
        }
        #endregion

        #region Events
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            UserData.EnterPage();
        }

        private void Cal_MonthChanged(object sender, WPControls.MonthChangedEventArgs e)
        {
        }

        private void Cal_MonthChanging(object sender, WPControls.MonthChangedEventArgs e)
        {
            
        }
        

        private void Cal_SelectionChanged(object sender, WPControls.SelectionChangedEventArgs e)
        {
        }

        private void ApplicationBarIconButton_Click(object sender, EventArgs e)
        {
            // The calendar's own previous and next handlers are reused, with the app-bar button as
            // sender and null event data.
            Cal.PreviousButtonClick(sender, null);
        }

        private void ApplicationBarIconButton_Click_1(object sender, EventArgs e)
        {
            Cal.NextButtonClick(sender, null);
        }

        private void ApplicationBarIconButton_Click_2(object sender, EventArgs e)
        {
            Cal.ToCurrentDay();
        }

        private void Cal_ItemMouseLeftButtonUp(object sender, WPControls.SelectionChangedEventArgs e)
        {
            ShowDetail(e.SelectedDate);

        }

        private async void ShowDetail(DateTime date)
        {
            // A new view model is made for each tap, and the popup appears only after the awaited
            // lookup finishes.
            CalendarViewModel cvm = new CalendarViewModel();

            Almanac almanac = await cvm.GetAlmanac(date);
            if (almanac != null)
            {
                // The date is rebuilt from year, month and day alone, so no time of day reaches
                // the conversion.
                ChineseCalendar cc = new ChineseCalendar(new DateTime(date.Year, date.Month, date.Day));
                almanac.DateString = cc.DateString;
                almanac.Week = cc.WeekDayStr;

                PopupCotainer popup = new PopupCotainer(this);
                popup.IsSingle = true;
                popup.popupArea.VerticalAlignment = VerticalAlignment.Center;
                popup.contentArea.Height = 330.0;
                popup.contentArea.Background = new SolidColorBrush(Color.FromArgb(255, 62, 194, 243));
                CalendarDetail cd = new CalendarDetail() { DataContext = almanac };
                // The popup is added to the shared SingleList under its lock, and the last entry
                // in that list is the one shown.
                lock (PopupCotainer.loc)
                {
                    PopupCotainer.SingleList.Add(popup);
                }
                if (PopupCotainer.SingleList.Count > 0)
                {
                    PopupCotainer.SingleList[PopupCotainer.SingleList.Count - 1].Show(cd);
                }
            }
        }
        #endregion
    }
}
