/*
 * Formats a date for display: the value's text is parsed with DateTime.Parse and written in the
 * pattern named by the lower-cased parameter. Unknown keys fall back to md. A null value returns
 * null, and ConvertBack returns null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Weather.Mobile.Converters
{
    public sealed class DateTimeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }

            var date = DateTime.Parse(value.ToString());
            var key = parameter.ToString().ToLower();
            switch (key)
            {
                case "md":
                    return date.ToString("MM月dd日");
                case "mdw":
                    // DayOfWeek counts from Sunday as 0, so the lookup string starts with 日; a
                    // Wednesday (3) gives 星期三.
                    return date.ToString("MM月dd日") + " 星期" + "日一二三四五六".Substring((int)date.DayOfWeek, 1);
                case "hm":
                    return date.ToString("HH:mm");
                case "ymd":
                    return date.ToString("yyyy年MM月dd日");
                case "mdhm":
                    return date.ToString("MM月dd日 HH:mm");
                case "m*dhms":
                    // In custom formats the slash stands for the culture's date separator, so keys
                    // marked with * show slashes only where the culture uses them.
                    return date.ToString("MM/dd HH:mm:ss");
                case "m*dhm":
                    return date.ToString("MM/dd HH:mm");
                case "m*dw":
                    return date.ToString("MM/dd") + " 星期" + "日一二三四五六".Substring((int)date.DayOfWeek, 1);
                case "m*d":
                    return date.ToString("MM/dd");
                case "y-m-dhm":
                    return date.ToString("yyyy-MM-dd HH:mm");
                case "ymdhm":
                    return date.ToString("yyyy年MM月dd日 HH:mm");
                default: return date.ToString("MM月dd日");
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
