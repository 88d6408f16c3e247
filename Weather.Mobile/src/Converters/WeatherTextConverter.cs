/*
 * Maps a bound code or reading to display text, choosing the GlobalViewModel lookup by the
 * lower-cased converter parameter. A null value or an unknown parameter gives null.
 */
using System;
using System.Windows.Data;
using Weather.Mobile.ViewModels.ViewModel;

namespace Weather.Mobile.Converters
{
    public class WeatherTextConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var source = value.ToString();
            var target = parameter.ToString().ToLower();

            switch (target)
            {
                case "weatherphenomena":
                    return GlobalViewModel.ToWeatherPhenomena(source);
                case "winddirection":
                    return GlobalViewModel.ToWindDirection(source);
                case "windpower":
                    return GlobalViewModel.ToWindPower(source);
                case "liveyprecipitation":
                    return GlobalViewModel.ToYPrecipitation(source);
                case "temperature":
                    // Temperature is passed through unchanged unless it is empty or the literal
                    // "N/A"; both of those show the no-data text instead.
                    return string.IsNullOrEmpty(source) || source == "N/A" ? "暂无数据" : source;
                default:
                    break;
            }

            return null;
        }

        /// <summary>
        /// Bindings that use this converter must be one-way, since converting back throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
