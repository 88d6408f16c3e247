/*
 * Gathers what the tile templates share: the city name and number, the live weather data, the
 * weekday names for the next two days and bitmaps chosen from weather phenomenon codes. Each
 * template constructs one and reads its properties while filling its own text blocks and images.
 * The image getters build a new bitmap on every read and skip the image cache. BackImage and
 * BackImageAcquired use forecast entries 1 and 2, which match WeekTomorrow and WeekAcquired.
 */
using Coding4Fun.Phone.Controls;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Weather;


namespace Weather.Mobile.Controls.Tile
{
    /// <summary>
    /// 磁贴模板基类
    /// </summary>
    public class BaseTileControl : UserControl
    {
        public LiveViewModel Lvm { get; set; }
        public string CityNum { get; set; }
        public string CityName { get; set; }

        /// <summary>
        /// 背景图
        /// </summary>
        public BitmapImage BackImage
        {
            get
            {
                // The helper's path is appended directly after the assembly component prefix, so
                // it must bring its own leading slash; entry 1 of WeekForecasts is read as
                // tomorrow.
                var strUriPath = new System.Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(Lvm.Forecast.WeekForecasts[1].DayWeatherPhenomenaNumber), UriKind.Relative);
                var img = new BitmapImage
                {
                    UriSource = strUriPath,
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                };
                return img;
            }
        }
        public BitmapImage BackImageAcquired
        {
            get
            {
                var strUriPath = new System.Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(Lvm.Forecast.WeekForecasts[2].DayWeatherPhenomenaNumber), UriKind.Relative);
                var img = new BitmapImage
                {
                    UriSource = strUriPath,
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                };
                return img;
            }
        }

        /// <summary>
        /// 前景图
        /// </summary>
        public BitmapImage ForegroundImage
        {
            get
            {
                var strUriPath = new System.Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(Lvm.WeatherPhenomenaNumber), UriKind.Relative);
                var img = new BitmapImage { UriSource = strUriPath, CreateOptions = BitmapCreateOptions.IgnoreImageCache };
                return img;
            }
        }

        public string WeekTomorrow { get; set; }
        public string WeekAcquired { get; set; }
        public BaseTileControl(string cityNum, string cityName, ViewModels.ViewModel.Weather.LiveViewModel live)
        {
            CityName = cityName;
            CityNum = cityNum;
            Lvm = live;

            var weekArray = new string[] { "一", "二", "三", "四", "五", "六", "日" };
            // Drops the first two characters of Week, so a value such as 星期三 leaves 三; what
            // remains must match one of the seven entries exactly.
            string todayWeek = live.Week.Substring(2);

            int i = 0;
            // The counter is captured by the lazy query and advances only as FirstOrDefault
            // enumerates, giving indices 0 to 6 on this single pass.
            var data = weekArray.Select(c => new { index = i++, week = c });

            int currentWeekIndex = data.FirstOrDefault(c => c.week == todayWeek).index;

            // Wraps after Sunday: 三 (index 2) gives 四 and 五, while 六 (index 5) gives 日 and then
            // wraps to 一.
            int tomorrowWeekIndex = currentWeekIndex + 1 > 6 ? 0 : currentWeekIndex + 1;
            int acquiredWeekIndex = tomorrowWeekIndex + 1 > 6 ? 0 : tomorrowWeekIndex + 1;

            WeekTomorrow = "星期" + weekArray[tomorrowWeekIndex];
            WeekAcquired = "星期" + weekArray[acquiredWeekIndex];
        }

    }
}
