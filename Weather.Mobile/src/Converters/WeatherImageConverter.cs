/*
 * Maps a bound code to an image, picking the GlobalViewModel image lookup by the lower-cased
 * converter parameter. Day and night weather icons, and their small variants, have separate modes,
 * so one weather code can yield different pictures depending on the mode the binding names. A null
 * value or an unrecognised mode yields null. Converting back throws, so bindings must be one-way.
 */
using System;
using System.Windows.Data;
using Weather.Mobile.ViewModels.ViewModel;


namespace Weather.Mobile.Converters
{
    public class WeatherImageConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            var source = value.ToString();
            // Lower-casing lets XAML write modes such as "WeatherPhenomenaDay" in any casing.
            var target = parameter.ToString().ToLower();
            switch (target)
            {
                case "index":
                    return GlobalViewModel.ToIndexImage(source);
                case "windpower":
                    return GlobalViewModel.ToWindPowerImage(source);
                case "winddirection":
                    return GlobalViewModel.ToWindDirectionImage(source);
                case "weatherphenomenaday":
                    return GlobalViewModel.ToDayWeatherPhenomenaImage(source);
                case "weatherphenomenanight":
                    return GlobalViewModel.ToNightWeatherPhenomenaImage(source);
                case "weatherphenomena":
                    return GlobalViewModel.ToWeatherPhenomenaImage(source);
                case "weatherwarnimage":
                    return GlobalViewModel.ToWeatherEarlyWarningImage(source);
                case "weatherphenomenadaysmall":
                    return GlobalViewModel.ToDayWeatherPhenomenaImageSmall(source);
                case "weatherphenomenanightsmall":
                    return GlobalViewModel.ToNightWeatherPhenomenaImageSmall(source);
                default:
                    break;
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
