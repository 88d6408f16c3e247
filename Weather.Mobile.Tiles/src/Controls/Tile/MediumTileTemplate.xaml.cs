/*
 * Fills the medium tile's front face, all in white: the render time, the city name, the current
 * temperature layout and a line for wind and humidity. A BaseTileControl carries the city name and
 * live data.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;


namespace Weather.Mobile.Tiles.Controls.Tile
{
    public partial class MediumTileTemplate : UserControl
    {
        public MediumTileTemplate(BaseTileControl tile)
        {
            InitializeComponent();
            var live = tile.Weather.Live;
            var temperature = live.Temperatures.LastOrDefault();


            var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));

            time.Foreground = brush;
            // Taken once at construction, so the tile shows the time it was rendered.
            time.Text = DateTime.Now.ToString("HH:mm");

            city.Foreground = brush;
            city.Text = tile.CityName.Length > 4 ? tile.CityName.Substring(0, 4) + "..." : tile.CityName;

            // A temperature text longer than two characters, such as -12, pushes the unit and
            // phenomenon labels 10 pixels right (50 and 75 instead of 40 and 65).
            textTemperatureUnit.Margin = new Thickness(temperature.Length > 2 ? 50 : 40, 120, 0, 0);
            textTemperatureUnit.Foreground = brush;
            textWeatherPhenomena.Margin = new Thickness(temperature.Length > 2 ? 75 : 65, 132, 0, 0);
            textWeatherPhenomena.Foreground = brush;

            textTemperature.Foreground = brush;
            textTemperature.Text = temperature;
            textTemperatureUnit.Text = Models.Settings.TemperatureUnitText;
            textWeatherPhenomena.Text = NumConverter.ToWeatherPhenomena(live.WeatherPhenomenonNumbers.LastOrDefault());
            icon.Source = tile.ForegroundImage;
            textWind.Text = string.Format("{0}{1}级  湿度{2}%",
                NumConverter.ToWindDirection(live.WindDirections.LastOrDefault()),
                live.WindPowers.LastOrDefault(),
                live.Humidities.LastOrDefault());
            textWind.Foreground = brush;
        }
    }
}
