/*
 * Implements the WPControls date-to-brush hook and always hands back the default brush, so dates
 * keep their usual colours whatever the date, selection or brush type.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using WPControls;

namespace Weather.Mobile.Converters
{
    public class ColorConverter : WPControls.IDateToBrushConverter
    {

        public System.Windows.Media.Brush Convert(System.DateTime dateTime, bool isSelected, System.Windows.Media.Brush defaultValue, WPControls.BrushType brushType)
        {
            return defaultValue;
        }

    }
}
