/*
 * Fills the medium tile's back face with the forecasts for tomorrow and the day after, taken from
 * WeekForecasts entries 1 and 2. A BaseTileControl supplies the weekday names and background
 * images for those same two entries. Every text block is painted with one shared opaque white
 * brush.
 */
using System.Windows;
using System.Windows.Controls;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Weather;


namespace Weather.Mobile.Controls.Tile
{
    public partial class MediumTileBackTemplate : UserControl
    {
        public MediumTileBackTemplate(string cityNum, string cityName, ViewModels.ViewModel.Weather.LiveViewModel live)
        {
            InitializeComponent();

            var tile = new BaseTileControl(cityNum, cityName, live);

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
            live.Forecast.WeekForecasts[1].DaytimeTemperature,
            GlobalViewModel.Global.TemperatureUnitText,
            live.Forecast.WeekForecasts[1].NightTemperature);
            // GlobalViewModel helpers turn the direction and power codes into text, and the two
            // are joined by a single space.
            textWindTomorrow.Text = string.Format("{0} {1}",
                GlobalViewModel.ToWindDirection(live.Forecast.WeekForecasts[1].WindDirection),
                GlobalViewModel.ToWindPower(live.Forecast.WeekForecasts[1].WindPower));

            // Same layout as tomorrow's block, using forecast entry 2 and the matching weekday
            // name.
            imageAcquired.Source = tile.BackImageAcquired;
            textWeekAcquired.Text = tile.WeekAcquired;
            textTemperatureAcquired.Text = string.Format("{0}{1}-{2}{1}",
            live.Forecast.WeekForecasts[2].DaytimeTemperature,
            GlobalViewModel.Global.TemperatureUnitText,
            live.Forecast.WeekForecasts[2].NightTemperature);
            textWindAcquired.Text = string.Format("{0} {1}",
                GlobalViewModel.ToWindDirection(live.Forecast.WeekForecasts[2].WindDirection),
                GlobalViewModel.ToWindPower(live.Forecast.WeekForecasts[2].WindPower));
        }
    }
}
