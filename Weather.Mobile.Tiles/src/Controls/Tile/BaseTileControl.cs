/*
 * Gathers what the tile templates share: the city name and number, the city's weather, the
 * weekday names for the next two days and bitmaps chosen from weather phenomenon codes. One is
 * built per tile and handed to each template, which reads its properties while filling its own
 * text blocks and images; it also gives the text of the flip tile's back faces. The back image
 * getters build a new bitmap on every read and skip the image cache. BackImage and
 * BackImageAcquired use forecast entries 1 and 2, which match WeekTomorrow and WeekAcquired.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;


namespace Weather.Mobile.Tiles.Controls.Tile
{
    /// <summary>
    /// 磁贴模板基类
    /// </summary>
    public class BaseTileControl : UserControl
    {
        public Models.Weather Weather { get; set; }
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
                // it must bring its own leading slash; forecast entry 1 is read as tomorrow.
                var imageUri = new System.Uri("/Weather.Mobile;component" + NumConverter.ToTileWeatherPhenomenaImage(Weather.Forecasts[1].DaytimeWeatherPhenomenonNumber), UriKind.Relative);
                return new BitmapImage
                {
                    UriSource = imageUri,
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                };
            }
        }
        public BitmapImage BackImageAcquired
        {
            get
            {
                var imageUri = new System.Uri("/Weather.Mobile;component" + NumConverter.ToTileWeatherPhenomenaImage(Weather.Forecasts[2].DaytimeWeatherPhenomenonNumber), UriKind.Relative);
                return new BitmapImage
                {
                    UriSource = imageUri,
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                };
            }
        }

        /// <summary>
        /// 前景图: the current phenomenon's icon, made once; TileToImage clears it after rendering.
        /// </summary>
        public BitmapImage ForegroundImage { get; set; }

        public string WeekTomorrow { get; set; }
        public string WeekAcquired { get; set; }
        public BaseTileControl(string cityNum, string cityName, Models.Weather w)
        {
            CityName = cityName;
            CityNum = cityNum;
            Weather = w;

            var imageUri = new System.Uri("/Weather.Mobile;component" + NumConverter.ToTileWeatherPhenomenaImage(w.Live.WeatherPhenomenonNumbers.LastOrDefault()), UriKind.Relative);
            ForegroundImage = new BitmapImage { UriSource = imageUri, CreateOptions = BitmapCreateOptions.IgnoreImageCache };

            var weekArray = new string[] { "一", "二", "三", "四", "五", "六", "日" };
            // Drops the first two characters of Week, so a value such as 星期三 leaves 三; what
            // remains must match one of the seven entries exactly.
            string todayWeek = w.Times[0].Week.Substring(2);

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

        /// <summary>
        /// 中磁贴背面：明天和后天的温度，各一行，如 "星期四 25°C-18°C"
        /// </summary>
        public string GetMediumBackContent()
        {
            return BackLine(1, WeekTomorrow, false) + "\n" + BackLine(2, WeekAcquired, false);
        }

        /// <summary>
        /// 宽磁贴背面：同上，再加白天的风向风力
        /// </summary>
        public string GetWideBackContent()
        {
            return BackLine(1, WeekTomorrow, true) + "\n" + BackLine(2, WeekAcquired, true);
        }

        private string BackLine(int day, string week, bool wind)
        {
            var forecast = Weather.Forecasts[day];
            var line = string.Format("{0} {1}{2}-{3}{2}", week, forecast.DaytimeTemperature, Models.Settings.TemperatureUnitText, forecast.NightTemperature);
            return wind ? string.Format("{0} {1} {2}", line, NumConverter.ToWindDirection(forecast.DaytimeWindDirectionNumber), NumConverter.ToWindPower(forecast.DaytimeWindPowerNumber)) : line;
        }

    }
}
