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
            var items = parameter.ToString().ToLower();
            var val = value.ToString();
            if (items.Contains("|"))
            {
                var array = items.Trim().Split('|');
                //转换为int是否成功
                int num;
                var isInt = int.TryParse(array[0], out num);

                if (isInt && val.Length > num)
                {
                    val = val.Substring(0, num) + array[1];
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
