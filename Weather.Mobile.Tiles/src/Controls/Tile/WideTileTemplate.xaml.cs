/*
 * Fills the wide tile's front face like the medium one but without a clock: a shortened city name,
 * temperature labels placed by the width of the temperature, and a wind and humidity line, all in
 * white.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Weather.Mobile.Tiles.Controls.Tile
{
    public partial class WideTileTemplate : UserControl
    {
        public WideTileTemplate(BaseTileControl tile)
        {
            InitializeComponent();
            var live = tile.Weather.Live;
            var temperature = live.Temperatures.LastOrDefault();

            var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));

            city.Foreground = brush;
            // Names over four characters keep the first four plus an ellipsis.
            city.Text = tile.CityName.Length > 4 ? tile.CityName.Substring(0, 4) + "..." : tile.CityName;

            // Three-character temperatures such as -12 move the unit label to 50 and the
            // phenomenon label to 75.
            textTemperatureUnit.Margin = new Thickness(temperature.Length > 2 ? 50 : 40, 120, 0, 0);
            textTemperatureUnit.Foreground = brush;
            textWeatherPhenomena.Margin = new Thickness(temperature.Length > 2 ? 75 : 65, 132, 0, 0);
            textWeatherPhenomena.Foreground = brush;

            textTemperature.Foreground = brush;
            textTemperature.Text = temperature;
            textTemperatureUnit.Text = Models.Settings.TemperatureUnitText;
            textWeatherPhenomena.Text = NumConverter.ToWeatherPhenomena(live.WeatherPhenomenonNumbers.LastOrDefault());
            icon.Source = tile.ForegroundImage;
            // Power 3 and humidity 60 give the direction text followed by 3级  湿度60%.
            textWind.Text = string.Format("{0}{1}级  湿度{2}%",
                NumConverter.ToWindDirection(live.WindDirections.LastOrDefault()),
                live.WindPowers.LastOrDefault(),
                live.Humidities.LastOrDefault());
            textWind.Foreground = brush;
        }
    }
}
