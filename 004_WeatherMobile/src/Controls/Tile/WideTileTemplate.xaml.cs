/*
 * Fills the wide tile's front face like the medium one but without a clock: a shortened city name,
 * temperature labels placed by the width of the temperature, and a wind and humidity line, all in
 * white.
 */
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Shell;
using System.Windows;
using System.Windows.Controls;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Weather;


namespace Weather.Mobile.Controls.Tile
{
    public partial class WideTileTemplate : UserControl
    {
        public WideTileTemplate(string cityNum, string cityName, ViewModels.ViewModel.Weather.LiveViewModel live)
        {
            InitializeComponent();
            BaseTileControl tile = new BaseTileControl(cityNum, cityName, live);

            var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));

            city.Foreground = brush;
            // Names over four characters keep the first four plus an ellipsis.
            city.Text = tile.CityName.Length > 4 ? tile.CityName.Substring(0, 4) + "..." : tile.CityName;

            // Three-character temperatures such as -12 move the unit label to 50 and the
            // phenomenon label to 75.
            textTemperatureUnit.Margin = new Thickness(tile.Lvm.Temperature.Length > 2 ? 50 : 40, 120, 0, 0);
            textTemperatureUnit.Foreground = brush;
            textWeatherPhenomena.Margin = new Thickness(tile.Lvm.Temperature.Length > 2 ? 75 : 65, 132, 0, 0);
            textWeatherPhenomena.Foreground = brush;

            textTemperature.Foreground = brush;
            // Power 3 and humidity 60 give the direction text followed by 3级  湿度60%.
            textWind.Text = string.Format("{0}{1}级  湿度{2}%",
                GlobalViewModel.ToWindDirection(tile.Lvm.WindDirection),
                tile.Lvm.WindPower,
                tile.Lvm.Humiditiy);
            textWind.Foreground = brush;
        }
    }
}
