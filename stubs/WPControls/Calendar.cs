// Stand-in for the WPControls calendar library the app's calendar page uses: a month of days, one
// button each (its date as text); a tap on a day selects it (SelectionChanged, then
// ItemMouseLeftButtonUp); previous, next and today change the month (MonthChanging, MonthChanged).
// ChineseCalendar gives a day's date (2013.8.29) and its weekday in Chinese.
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace WPControls
{
    public enum BrushType { Background, Foreground }

    public interface IDateToBrushConverter
    {
        Brush Convert(DateTime dateTime, bool isSelected, Brush defaultValue, BrushType brushType);
    }

    public class MonthChangedEventArgs : EventArgs
    {
    }

    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(DateTime selectedDate)
        {
            SelectedDate = selectedDate;
        }

        public DateTime SelectedDate { get; private set; }
    }

    public class Calendar : ItemsControl
    {
        DateTime month;

        public Calendar()
        {
            Show(DateTime.Today);
        }

        public DateTime SelectedDate { get; private set; }

        public event EventHandler<MonthChangedEventArgs> MonthChanging;
        public event EventHandler<MonthChangedEventArgs> MonthChanged;
        public event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        public event EventHandler<SelectionChangedEventArgs> ItemMouseLeftButtonUp;

        public void PreviousButtonClick(object sender, RoutedEventArgs e)
        {
            Show(month.AddMonths(-1));
        }

        public void NextButtonClick(object sender, RoutedEventArgs e)
        {
            Show(month.AddMonths(1));
        }

        public void ToCurrentDay()
        {
            Show(DateTime.Today);
            Select(DateTime.Today);
        }

        void Select(DateTime date)
        {
            var old = SelectedDate;
            SelectedDate = date;
            if (old != date)
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs(date));
        }

        void Show(DateTime day)
        {
            MonthChanging?.Invoke(this, new MonthChangedEventArgs());
            month = new DateTime(day.Year, day.Month, 1);
            Items.Clear();
            for (var d = month; d.Month == month.Month; d = d.AddDays(1))
            {
                var date = d;
                var button = new Button { Content = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture) };
                button.Click += (s, e) =>
                {
                    Select(date);
                    ItemMouseLeftButtonUp?.Invoke(this, new SelectionChangedEventArgs(date));
                };
                Items.Add(button);
            }
            MonthChanged?.Invoke(this, new MonthChangedEventArgs());
        }
    }
}

namespace WPControls.ExpertLib.ChinaSpecial
{
    /// <summary>A day's date, as 2013.8.29, and its weekday, in Chinese.</summary>
    public class ChineseCalendar
    {
        public ChineseCalendar(DateTime date)
        {
            DateString = date.ToString("yyyy.M.d", CultureInfo.InvariantCulture);
            WeekDayStr = "星期" + "日一二三四五六"[(int)date.DayOfWeek];
        }

        public string DateString { get; private set; }
        public string WeekDayStr { get; private set; }
    }
}
