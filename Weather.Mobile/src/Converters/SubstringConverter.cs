/*
 * Shortens text using a parameter of the form length|suffix, so 4|... turns Shanghai into Shan....
 * The value comes back unchanged when it is no longer than the length, when the length is not a
 * number, or when the parameter has no |.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Converters
{
    public sealed class SubstringConverter : IValueConverter
    {

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // The whole parameter is lower-cased, so the suffix is lower-cased too.
            var format = parameter.ToString().ToLower();
            var val = value.ToString();
            if (format.Contains("|"))
            {
                var parts = format.Trim().Split('|');
                //转换为int是否成功
                int length;
                var isInt = int.TryParse(parts[0], out length);

                if (isInt && val.Length > length)
                {
                    val = val.Substring(0, length) + parts[1];
                }
            }

            return val;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            return null;
        }
    }
}
