/*
 * Fills the medium tile's back face with the forecasts for tomorrow and the day after, taken from
 * forecast entries 1 and 2. A BaseTileControl supplies the weekday names and background
 * images for those same two entries. Every text block is painted with one shared opaque white
 * brush.
 */
using System.Windows;
using System.Windows.Controls;


namespace Weather.Mobile.Tiles.Controls.Tile
{
    public partial class MediumTileBackTemplate : UserControl
    {
        public MediumTileBackTemplate(BaseTileControl tile)
        {
            InitializeComponent();

            var forecasts = tile.Weather.Forecasts;

            var brush = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(255, 255, 255, 255));

            textWeekTomorrow.Foreground = brush;
            textTemperatureTomorrow.Foreground = brush;
            textWindTomorrow.Foreground = brush;

            textWindAcquired.Foreground = brush;
            textWeekAcquired.Foreground = brush;
            textTemperatureAcquired.Foreground = brush;

            img.Source = tile.BackImage;
            textWeekTomorrow.Text = tile.WeekTomorrow;
            // The unit is repeated after both values, so a daytime 25, a night 18 and the unit °C
            // read 25°C-18°C.
            textTemperatureTomorrow.Text = string.Format("{0}{1}-{2}{1}",
            forecasts[1].DaytimeTemperature,
            Models.Settings.TemperatureUnitText,
            forecasts[1].NightTemperature);
            // NumConverter turns the direction and power codes into text, and the two
            // are joined by a single space.
            textWindTomorrow.Text = string.Format("{0} {1}",
                NumConverter.ToWindDirection(forecasts[1].DaytimeWindDirectionNumber),
                NumConverter.ToWindPower(forecasts[1].DaytimeWindPowerNumber));

            // Same layout as tomorrow's block, using forecast entry 2 and the matching weekday
            // name.
            imageAcquired.Source = tile.BackImageAcquired;
            textWeekAcquired.Text = tile.WeekAcquired;
            textTemperatureAcquired.Text = string.Format("{0}{1}-{2}{1}",
            forecasts[2].DaytimeTemperature,
            Models.Settings.TemperatureUnitText,
            forecasts[2].NightTemperature);
            textWindAcquired.Text = string.Format("{0} {1}",
                NumConverter.ToWindDirection(forecasts[2].DaytimeWindDirectionNumber),
                NumConverter.ToWindPower(forecasts[2].DaytimeWindPowerNumber));
        }
    }
}
