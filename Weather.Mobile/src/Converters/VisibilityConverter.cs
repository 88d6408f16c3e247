/*
 * Turns a bound value into Visible or Collapsed, using a mode named by the converter parameter.
 * The value is turned into text first, so booleans, numbers and strings are all judged by their
 * string form. A null value gives Collapsed, and so does any mode other than those handled in the
 * switch.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Data;
using System.Globalization;

namespace Weather.Mobile.Converters
{
    /// <summary>
    /// 可视化转换
    /// Bool,!Bool,Int,!Int,String,!String
    /// </summary>
    public class VisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return Visibility.Collapsed;
            }
            string source = value.ToString();
            // The mode is lower-cased, so "Bool" and "bool" select the same case.
            string target = parameter.ToString().ToLower();
            switch (target)
            {
                case "bool":
                    // bool.Parse accepts only the words true or false, in any casing. Any other
                    // text, such as an empty string, makes it throw.
                    if (bool.Parse(source))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case "!bool":
                    if (bool.Parse(source))
                    {
                        return Visibility.Collapsed;
                    }
                    return Visibility.Visible;
                case "string":
                    if (!string.IsNullOrEmpty(source))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case "!string":
                    if (string.IsNullOrEmpty(source))
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                case "int":
                    // Only strictly positive numbers show the element: "3" gives Visible, while
                    // "0" or "-1" gives Collapsed.
                    if (int.Parse(source) > 0)
                    {
                        return Visibility.Visible;
                    }
                    return Visibility.Collapsed;
                default:
                    break;
            }
            return Visibility.Collapsed;

        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
