/*
 * Picks a text colour string from selection state. With the parameter indexselect, a value whose
 * text is True yields #09366b and anything else yields White; other parameters and null values
 * give null.
 */
using System;
using System.Windows.Data;

namespace Weather.Mobile.Converters
{
    public class TextColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var key = parameter.ToString().ToLower();
            switch (key)
            {
                case "": return null;
                case "indexselect":
                    // The comparison is case-sensitive against True, which is what a boolean's
                    // ToString produces; the string true would get White.
                    return value.ToString() == bool.TrueString ? "#09366b" : "White";
                default: return null;
            }
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
