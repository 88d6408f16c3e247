/*
 * Builds two 173 by 173 live tile pictures for a city and saves each one as a PNG in isolated
 * storage. Each method lays out Silverlight controls in code, adding an icon and text blocks to a
 * StackPanel on a Canvas. It renders the canvas into a WriteableBitmap, converts that to an
 * ImageTools image, writes the file and returns the file's storage path. The F method shows the
 * current reading from a LiveViewModel. The S method shows forecast entries 1 and 2, labelled with
 * the two weekdays that follow live.Week. Both methods write to the same folder, and their file
 * names differ by city number and an F or S suffix.
 */
using ImageTools;
using ImageTools.IO;
using ImageTools.IO.Png;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Weather;

namespace Weather.Mobile.Tile
{
    /// <summary>
    /// Has no fields, so each call stands alone and one instance can draw any number of tiles.
    /// </summary>
    public class TileToImage
    {
        /// <summary>
        /// 动态创建申请的Tile
        /// </summary>
        public string DynamicCreateTileF(string nav, string cityNum, string cityName, LiveViewModel live)
        {
            // Registers the PNG encoder that WriteToStream uses at the end; every call does this,
            // so neither method depends on the other having run first.
            Encoders.AddEncoder<PngEncoder>();
            // The canvas size sets the size of the rendered bitmap; the panel inside is 14 pixels
            // narrower than the canvas.
            var canvas = new Canvas
            {
                Width = 173,
                Height = 173
            };
            var sPanel = new StackPanel
            {
                Width = 159,
                Height = 173
            };
            // Opaque white, shared by every text block on this tile.
            var brush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            // The path returned for the live weather number is joined to the assembly component
            // prefix to form a relative resource URI; IgnoreImageCache makes the bitmap load the
            // resource afresh.
            var img = new Image
            {
                Source = new BitmapImage(new Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(live.WeatherPhenomenaNumber), UriKind.Relative))
                {
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache
                },
                HorizontalAlignment = HorizontalAlignment.Right,
                Stretch = Stretch.Fill,
                Width = 80,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(80d, 10d, 10d, 0d)
            };

            // This is the time the tile is drawn, in 24-hour form, not the time of the reading.
            var timeTxt = new TextBlock
            {
                Text = DateTime.Now.ToString("HH:mm"),
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10d, 10d, 0d, 0d),
                FontSize = 15,
                Foreground = brush
            };

            // A name longer than four characters is cut to its first four plus "...", so a
            // six-character name shows four characters and the ellipsis; a name of four or fewer
            // is kept whole.
            var cityTxt = new TextBlock
            {
                Text = cityName.Length > 4 ? cityName.Substring(0, 4) + "..." : cityName,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10d, 90d, 0d, 0d),
                FontSize = 25,
                Foreground = brush
            };

            // Horizontal row, so temperature, unit and condition sit side by side inside the
            // vertical panel.
            var weatherPhenomenaPanel = new StackPanel()
            {
                Orientation = Orientation.Horizontal
            };

            var tempTxt = new TextBlock
            {
                Text = live.Temperature,
                FontSize = 30,
                Margin = new Thickness(10d, 120d, 0d, 0d),
                Foreground = brush
            };

            // The left margin grows from 40 to 50 when the temperature text has three or more
            // characters, such as "-10", making room for the wider number.
            var temptUnitTxt = new TextBlock
            {
                Text = GlobalViewModel.Global.TemperatureUnitText,
                FontSize = 20,
                Margin = new Thickness(live.Temperature.Length > 2 ? 50 : 40, 120, 0, 0),
                Foreground = brush
            };

            // The same length test moves the condition text from 65 to 75.
            var weatherPhenomenaTxt = new TextBlock
            {
                Text = GlobalViewModel.ToWeatherPhenomena(live.WeatherPhenomenaNumber),
                FontSize = 15,
                Margin = new Thickness(live.Temperature.Length > 2 ? 75 : 65, 132, 0, 0),
                Foreground = brush
            };
            weatherPhenomenaPanel.Children.Add(tempTxt);
            weatherPhenomenaPanel.Children.Add(temptUnitTxt);
            weatherPhenomenaPanel.Children.Add(weatherPhenomenaTxt);


            // Direction goes through ToWindDirection, while wind power and humidity are inserted
            // as they are, around the fixed level and humidity wording.
            var windText = new TextBlock
            {
                FontSize = 14,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 152d, 0d, 0d),
                Text = string.Format("{0}{1}级  湿度{2}%", GlobalViewModel.ToWindDirection(live.WindDirection), live.WindPower, live.Humiditiy),
                Foreground = brush
            };

            // The order of these calls is the top-to-bottom order in the vertical panel; each
            // child's top margin is added below the one before it.
            sPanel.Children.Add(img);
            sPanel.Children.Add(timeTxt);
            sPanel.Children.Add(cityTxt);
            sPanel.Children.Add(weatherPhenomenaPanel);
            sPanel.Children.Add(windText);
            canvas.Children.Add(sPanel);
            // Renders the canvas off screen at its own size because no transform is given; ToImage
            // turns the bitmap into an ImageTools image that the registered encoder can write.
            var wb = new WriteableBitmap(canvas, null);
            var image = wb.ToImage();
            // Tile background images are read from Shared/ShellContent in isolated storage, so the
            // file goes under that folder.
            string saveFolder = "Shared/ShellContent/tiles";
            // One file per city for this tile: city number 101 gives
            // Shared/ShellContent/tiles/101F_LiveTile.png, and drawing again for that city writes
            // to the same path.
            string tileBgImageUri = saveFolder + "/" + cityNum + "F_LiveTile.png";
            using (var store = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
            {
                // The folder is created on the first call only; later calls find it and skip this
                // step.
                if (!store.DirectoryExists(saveFolder)) store.CreateDirectory(saveFolder);

                // Create replaces the city's existing file, so no bytes of an earlier, longer
                // image are left after the new one.
                using (var storeFile = store.OpenFile(tileBgImageUri, System.IO.FileMode.Create))
                {
                    // The using blocks close the stream and the store before the path is returned.
                    image.WriteToStream(storeFile, tileBgImageUri);
                }
            }


            return tileBgImageUri;
        }
        /// <summary>
        /// 动态创建申请的Tile
        /// </summary>
        public string DynamicCreateTileS(string nav, string cityNum, string cityName, LiveViewModel live)
        {
            // Same encoder registration as in the F method, so this method can also be the first
            // one called.
            Encoders.AddEncoder<PngEncoder>();
            // Weekday characters from Monday to Sunday; positions in this array give the labels
            // for the two forecast days.
            var week = new string[] { "一", "二", "三", "四", "五", "六", "日" };


            // Drops the first two characters of live.Week, leaving the weekday character to look
            // up; live.Week must therefore be at least two characters long.
            var todayWeek = live.Week.Substring(2);
            var i = 0;

            // Pairs each weekday with its position by incrementing i while the query is
            // enumerated.
            var indexedWeek = from w in week
                    select new
                    {
                        week = w,
                        index = i++
                    };
            var index = indexedWeek.FirstOrDefault(c => c.week == todayWeek).index;
            // Wraps round the week. A week ending in 三 gives index 2, first 3 and second 4, so the
            // labels are 四 and 五. A week ending in 日 gives index 6, so first wraps to 0 and second
            // is 1.
            var first = index + 1 > week.Length - 1 ? 0 : index + 1;
            var second = first + 1 > week.Length - 1 ? 0 : first + 1;


            var canvas = new Canvas
            {
                Width = 173,
                Height = 173
            };

            var sPanel = new StackPanel
            {
                Width = 173,
                Height = 173
            };

            var brush = new SolidColorBrush(Color.FromArgb(255, 255, 255, 255));
            // The upper block uses forecast entry 1 and the lower block uses entry 2, so
            // WeekForecasts needs at least three entries.
            var img = new Image
            {
                Source = new BitmapImage(new Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(live.Forecast.WeekForecasts[1].DayWeatherPhenomenaNumber), UriKind.Relative))
                {
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache
                },
                HorizontalAlignment = HorizontalAlignment.Center,
                Stretch = Stretch.Fill,
                Width = 60,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(110d, 10d, 30d, 0d)
            };

            var weekTxt = new TextBlock
            {
                Text = "星期" + week[first],
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10d, 20d, 0d, 0d),
                FontSize = 18,
                Foreground = brush
            };

            // Day and night temperatures each get the unit text and are joined by a hyphen; for
            // example, 25 and 18 become 25, the unit, a hyphen, 18 and the unit again.
            var degreesTxt = new TextBlock
            {
                Text = live.Forecast.WeekForecasts[1].DaytimeTemperature + GlobalViewModel.Global.TemperatureUnitText + "-" + live.Forecast.WeekForecasts[1].NightTemperature + GlobalViewModel.Global.TemperatureUnitText,
                FontSize = 14,
                Margin = new Thickness(10d, 42d, 0d, 0d),
                Foreground = brush
            };

            // Unlike the current-conditions tile, wind power here goes through ToWindPower, and
            // one space separates it from the direction.
            var windText = new TextBlock
            {
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 60d, 0d, 0d),
                Text = string.Format("{0} {1}", GlobalViewModel.ToWindDirection(live.Forecast.WeekForecasts[1].WindDirection), GlobalViewModel.ToWindPower(live.Forecast.WeekForecasts[1].WindPower)),
                Foreground = brush
            };

            // A row of hyphens drawn at 30 percent opacity serves as a faint divider between the
            // two days.
            var sep = new TextBlock
            {
                Text = "------------------------------------------------------------------------------------------------------------------------------",
                Margin = new Thickness(0d, 84d, 0d, 5d),
                FontSize = 5,
                Foreground = brush,
                Opacity = 0.3
            };


            // Second icon, laid out like the first; its 90-pixel top margin is added below
            // everything stacked above it.
            var img2 = new Image
            {
                Source = new BitmapImage(new Uri("/Weather.Mobile;component" + GlobalViewModel.ToTileWeatherPhenomenaImage(live.Forecast.WeekForecasts[2].DayWeatherPhenomenaNumber), UriKind.Relative))
                {
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache
                },
                HorizontalAlignment = HorizontalAlignment.Center,
                Stretch = Stretch.Fill,
                Width = 60,
                VerticalAlignment = VerticalAlignment.Top,
                Margin = new Thickness(110d, 90d, 30d, 0d)
            };

            var weekTxt2 = new TextBlock
            {
                Text = "星期" + week[second],
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10d, 100d, 0d, 0d),
                FontSize = 18,
                Foreground = brush
            };

            var degreesTxt2 = new TextBlock
            {
                Text = live.Forecast.WeekForecasts[2].DaytimeTemperature + GlobalViewModel.Global.TemperatureUnitText + "-" + live.Forecast.WeekForecasts[2].NightTemperature + GlobalViewModel.Global.TemperatureUnitText,
                FontSize = 14,
                Margin = new Thickness(10d, 122d, 0d, 0d),
                Foreground = brush
            };

            var windText2 = new TextBlock
            {
                FontSize = 12,
                HorizontalAlignment = HorizontalAlignment.Left,
                Margin = new Thickness(10, 140d, 0d, 0d),
                Text = string.Format("{0} {1}", GlobalViewModel.ToWindDirection(live.Forecast.WeekForecasts[2].WindDirection), GlobalViewModel.ToWindPower(live.Forecast.WeekForecasts[2].WindPower)),
                Foreground = brush
            };


            // Adding order gives first day, divider, then second day, each as icon, weekday,
            // temperatures and wind.
            sPanel.Children.Add(img);
            sPanel.Children.Add(weekTxt);
            sPanel.Children.Add(degreesTxt);
            sPanel.Children.Add(windText);
            sPanel.Children.Add(sep);
            sPanel.Children.Add(img2);
            sPanel.Children.Add(weekTxt2);
            sPanel.Children.Add(degreesTxt2);
            sPanel.Children.Add(windText2);
            canvas.Children.Add(sPanel);
            var wb = new WriteableBitmap(canvas, null);
            var image = wb.ToImage();
            string saveFolder = "Shared/ShellContent/tiles";
            // The S suffix keeps this file separate from the same city's F tile in the shared
            // folder.
            string tileBgImageUri = saveFolder + "/" + cityNum + "S_LiveTile.png";
            using (var store = System.IO.IsolatedStorage.IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.DirectoryExists(saveFolder)) store.CreateDirectory(saveFolder);

                using (var storeFile = store.OpenFile(tileBgImageUri, System.IO.FileMode.Create))
                {
                    // Written with the PNG encoder registered at the top of this method.
                    image.WriteToStream(storeFile, tileBgImageUri);
                }
            }


            return tileBgImageUri;
        }
    }
}
