/*
 * Turns stored setting values into display text, chosen by the lower-cased binding parameter. A
 * null value returns null before the parameter is read, and an empty or unknown key also returns
 * null.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using WPControls;
using Weather.Mobile.ViewModels;

namespace Weather.Mobile.Converters
{
    public class EnumConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var key = parameter.ToString().ToLower();
            switch (key)
            {
                case "": return null;
                case "liveupdate":
                case "autowarning":
                case "autolocate":
                    // The value's text must parse as a boolean; true shows 已开启 and false shows
                    // 已关闭.
                    return bool.Parse(value.ToString()) ? "已开启" : "已关闭";
                case "updateintervalkey":
                    // This key passes the value as the second argument with zero first; the value
                    // case below swaps the two positions.
                    return ViewModels.ViewModel.GlobalViewModel.ToUpdateInterval(0, int.Parse( value.ToString()));
                case "updateintervalvalue":
                    return ViewModels.ViewModel.GlobalViewModel.ToUpdateInterval(int.Parse(value.ToString()),0);
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
