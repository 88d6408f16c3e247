// Stand-in for the WPControls calendar library the app's calendar page uses: a month of days, one
// button each (its date as text); a tap on a day selects it (SelectionChanged, then
// ItemMouseLeftButtonUp); previous, next and today change the month (MonthChanging, MonthChanged).
// ChineseCalendar gives a day's lunar date and weekday through .NET's ChineseLunisolarCalendar.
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
    /// <summary>A day's lunar date (stem-branch year, month, day) and its weekday, in Chinese.</summary>
    public class ChineseCalendar
    {
        static readonly ChineseLunisolarCalendar Lunar = new ChineseLunisolarCalendar();
        const string Stems = "甲乙丙丁戊己庚辛壬癸", Branches = "子丑寅卯辰巳午未申酉戌亥", Digits = "一二三四五六七八九十";
        static readonly string[] Months = { "正", "二", "三", "四", "五", "六", "七", "八", "九", "十", "冬", "腊" };

        public ChineseCalendar(DateTime date)
        {
            int year = Lunar.GetYear(date), month = Lunar.GetMonth(date), day = Lunar.GetDayOfMonth(date);
            int leap = Lunar.GetLeapMonth(year);
            bool isLeap = leap > 0 && month == leap;
            if (leap > 0 && month >= leap)
                month--;
            int cycle = Lunar.GetSexagenaryYear(date);
            DateString = Stems[Lunar.GetCelestialStem(cycle) - 1] + "" + Branches[Lunar.GetTerrestrialBranch(cycle) - 1] + "年"
                + (isLeap ? "闰" : "") + Months[month - 1] + "月"
                + (day % 10 == 0 ? (day == 10 ? "初十" : day == 20 ? "二十" : "三十") : "初十廿三"[day / 10] + "" + Digits[day % 10 - 1]);
            WeekDayStr = "星期" + "日一二三四五六"[(int)date.DayOfWeek];
        }

        public string DateString { get; private set; }
        public string WeekDayStr { get; private set; }
    }
}
