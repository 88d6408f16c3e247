/*
 * Turns a bound value into text and appends the binding parameter, so 25 with the parameter °
 * gives 25°; a null value yields just the parameter.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Weather.Mobile.Converters
{
    public sealed class AppendTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var val = value == null ? "" : value.ToString();
            return val + (string)parameter;
        }

        /// <summary>
        /// Conversion runs one way only; writes back return null.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return null;
        }
    }
}
