/*
 * Builds the wide tile's back face from the same data, in the same order, as the medium back face.
 * It shows the weekday, weather image, temperature range and wind for tomorrow and the following
 * day, read from forecast entries 1 and 2. BaseTileControl provides the weekday names and
 * images, so the forecasts must hold at least three entries. All text shares a single opaque white
 * brush.
 */
using System.Windows;
using System.Windows.Controls;



namespace Weather.Mobile.Tiles.Controls.Tile
{
    public partial class WideTileBackTemplate : UserControl
    {
        public WideTileBackTemplate(BaseTileControl tile)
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
            // The unit follows each temperature: daytime 30, night 22 and the unit °C become
            // 30°C-22°C.
            textTemperatureTomorrow.Text = string.Format("{0}{1}-{2}{1}",
            forecasts[1].DaytimeTemperature,
            Models.Settings.TemperatureUnitText,
            forecasts[1].NightTemperature);
            // Wind reads as the converted direction text, a space, then the converted power text.
            textWindTomorrow.Text = string.Format("{0} {1}",
                NumConverter.ToWindDirection(forecasts[1].DaytimeWindDirectionNumber),
                NumConverter.ToWindPower(forecasts[1].DaytimeWindPowerNumber));

            // The second block repeats the first with entry 2 and WeekAcquired.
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
