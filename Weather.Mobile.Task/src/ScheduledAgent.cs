/*
 * Refreshes the application's live tiles in the background. When a network is available, the agent
 * finds the pinned tiles whose navigation URI carries a numeric city id and downloads weather for
 * each one in turn through WeatherFactory. It then queues work on the UI dispatcher that draws
 * each city's tile image with TileToImage and calls UpdateLockScreen. UpdateLockScreen writes text
 * to the back of the main tile, but only for the city stored under "LockScreenCityKey" or, failing
 * that, "DefaultCity" in isolated storage settings. DynamicCreateTileF and DynamicCreateTileS
 * render a current-conditions image and a two-day forecast image as PNG files under
 * Shared/ShellContent/tiles. NotifyComplete is queued after all tile work, so it runs after the
 * drawing.
 */
using Microsoft.Phone.Scheduler;
using System;
using System.Windows;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media;
using System.Windows.Media.Animation;
using System.Windows.Controls;
using Microsoft.Phone.Shell;
using Microsoft.Phone.Info;
using System.Windows.Media.Imaging;
using System.IO.IsolatedStorage;
using System.IO;

namespace Weather.Mobile.Task
{
    using Phone = global::Weather.Mobile.Tiles.Models;
    using System.Net.NetworkInformation;
    using ImageTools.IO;
    using ImageTools.IO.Png;
    using RalneLio;
    using ImageTools;
    using System.Text.RegularExpressions;
    using global::Weather.Mobile.Tiles;


    /// <summary>
    /// The phone OS calls OnInvoke on this ScheduledTaskAgent for each periodic or
    /// resource-intensive run.
    /// </summary>
    public class ScheduledAgent : ScheduledTaskAgent
    {
        /// <remarks>
        /// ScheduledAgent constructor, initializes the UnhandledException handler
        /// </remarks>
        static ScheduledAgent()
        {
            // Subscribe to the managed exception handler
            Deployment.Current.Dispatcher.BeginInvoke(delegate
            {
                // Queued to the dispatcher from the static constructor, which runs once per type,
                // so the handler is attached once per process, on the dispatcher thread.
                Application.Current.UnhandledException += UnhandledException;
            });
        }

        /// Code to execute on Unhandled Exceptions
        private static void UnhandledException(object sender, ApplicationUnhandledExceptionEventArgs e)
        {
            // Outside a debugger the handler does nothing and does not set e.Handled, so the
            // runtime's default handling of the exception still applies.
            if (Debugger.IsAttached)
            {
                // An unhandled exception has occurred; break into the debugger
                Debugger.Break();
            }
        }

        /// <summary>
        /// Agent that runs a scheduled task
        /// </summary>
        /// <param name="task">
        /// The invoked task
        /// </param>
        /// <remarks>
        /// This method is called when a periodic or resource intensive task is invoked
        /// </remarks>
        protected async override void OnInvoke(ScheduledTask task)
        {
            // The catch below swallows any exception thrown in this method body, including
            // exceptions after an await resumes, so control always reaches the final queued
            // NotifyComplete. Exceptions inside the dispatcher delegates are not covered by it.
            try
            {
                // With no network, no tile is touched and only NotifyComplete is queued.
                bool isNetworkAvailable = NetworkInterface.GetIsNetworkAvailable();
                if (isNetworkAvailable)
                {
                    // IsMatch searches anywhere in the string, so a URI such as
                    // "/MainPage.xaml?city=101&x=1" still matches; tiles without the city query
                    // are skipped. ToList takes a snapshot before the awaits below.
                    List<ShellTile> currentTiles = ShellTile.ActiveTiles.Where(c => Regex.IsMatch(c.NavigationUri.OriginalString, @"/MainPage\.xaml\?city=(?<citynum>\d+)")).ToList();
                    // Counts only cities that returned live data, so the i == 0 branch fires for
                    // the first such city.
                    int i = 0;
                    foreach (var item in currentTiles)
                    {
                        string cityNum, nav;
                        // The named group captures the digit run after "city=", e.g. "123" from
                        // "/MainPage.xaml?city=123&x=1".
                        cityNum = Regex.Match(item.NavigationUri.OriginalString, @"/MainPage\.xaml\?city=(?<citynum>\d+)").Groups["citynum"].Value;
                        // Rebuilt from the digits alone, so any text after them in the tile's URI
                        // is not part of nav.
                        nav = "/MainPage.xaml?city=" + cityNum;
                        // Cities are downloaded one at a time, because each await finishes before
                        // the next iteration starts.
                        Phone.Weather w = await Phone.WeatherFactory.CreateWeather(cityNum);

                        // The loop ends at the first city whose Live data is null, and later tiles
                        // keep their previous content for this run.
                        if (w.Live != null)
                        {
                            // The first city with live data also gets an immediate main-tile
                            // update. UpdateLockScreen ignores it unless that city is the stored
                            // lock-screen (else default) city.
                            if (i == 0)
                            {
                                this.UpdateLockScreen(w);
                            }
                            i++;
                            // cityNum, nav and w are declared inside the loop, so each queued
                            // delegate captures its own city's values. The drawing is done on the
                            // dispatcher because it builds UI elements and renders them to a
                            // bitmap.
                            Deployment.Current.Dispatcher.BeginInvoke(delegate
                            {
                                ///后台进程占用内存到达21.5MB时桌面磁贴就会消失啦，无法知道原因，尝试GC
                                if (DeviceStatus.ApplicationCurrentMemoryUsage + (1024 * 1024 * 2.7M) > DeviceStatus.ApplicationMemoryUsageLimit)
                                {
                                    // The threshold is 1024*1024*2.7M = 2,831,155.2 bytes, about
                                    // 2.7 MiB of headroom under the agent's memory limit. If
                                    // current usage plus that headroom reaches past the limit, a
                                    // collection is forced and the check is repeated.
                                    GC.Collect();
                                    if (DeviceStatus.ApplicationCurrentMemoryUsage + (1024 * 1024 * 2.7M) > DeviceStatus.ApplicationMemoryUsageLimit)
                                    {
                                        // If the forced collection did not free enough memory, the
                                        // agent is told it is finished and this city is not drawn.
                                        this.NotifyComplete();
                                        return;
                                    }
                                }
                                // Runs for every drawn city. UpdateLockScreen returns early for
                                // all but the lock-screen city, so only that city writes the main
                                // tile's back text.
                                this.UpdateLockScreen(w);
                                TileToImage tileToImage = new TileToImage(); //生成桌面磁贴图片
                                // Index and warning data are cleared before the draw, so
                                // TileToImage receives w without them and they can be collected
                                // earlier.
                                w.Indexs = null;
                                w.Warnings = null;
                                try
                                {
                                    // A failure while drawing one city is caught and followed by a
                                    // collection, so the delegates queued for later cities still
                                    // run.
                                    tileToImage.UpdateDetialsTile(nav, cityNum, w.City.AreaCnName, w);
                                }
                                catch 
                                {
                                    GC.Collect();
                                    
                                }
                                // Clearing the captured reference lets the weather object be
                                // collected by the two forced collections that follow.
                                w = null;
                                GC.Collect();
                                GC.Collect();

                            });
                        }
                        else
                        {
                            break;
                        }
                    }
                    // With no pinned city tiles, only the main tile is refreshed, and only when a
                    // lock-screen or default city has been stored.
                    if (currentTiles.Count == 0)
                    {
                        // The fallback order is the same one UpdateLockScreen uses, so the city
                        // fetched here passes its id check.
                        string cityNum = this.GetLockScreenCity();
                        if (!string.IsNullOrEmpty(cityNum))
                        {
                            // With no city tiles pinned, only the main tile's back text is
                            // refreshed, and no image is drawn.
                            Phone.Weather w = await Phone.WeatherFactory.CreateWeather(cityNum);
                            this.UpdateLockScreen(w);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }

            // Queued behind the tile drawings above, so that they run before the agent ends.
            Deployment.Current.Dispatcher.BeginInvoke(NotifyComplete);
        }


        /// <summary>
        /// Returns the "DefaultCity" setting as a string, or "" when that key has never been
        /// stored.
        /// </summary>
        private string GetDefaultCity()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            if (!settings.Contains("DefaultCity"))
            {
                return "";
            }

            return settings["DefaultCity"].ToString();
        }



        /// <summary>
        /// Returns the stored "LockScreenCityKey" setting, or the default city when it is empty.
        /// </summary>
        private string GetLockScreenCity()
        {
            IsolatedStorageSettings settings = IsolatedStorageSettings.ApplicationSettings;
            // A missing key and a stored empty value are treated alike.
            string lockScreenCity = settings.Contains("LockScreenCityKey") ? settings["LockScreenCityKey"].ToString() : "";
            // The lock-screen city takes precedence, and the default city is used only when the
            // lock-screen value is missing or empty.
            return lockScreenCity != "" ? lockScreenCity : GetDefaultCity();
        }

        /// <summary>
        /// Writes the back text of the main tile, but only for the lock-screen city. The first active
        /// tile is taken as the main tile. The text is built from the first temperature and the
        /// last phenomenon and humidity readings, for example "name 20°C phenomenon 湿度65%".
        /// </summary>
        public void UpdateLockScreen(Phone.Weather w)
        {
            string locationCityId = GetLockScreenCity();
            // Ordinal string equality, so the weather's city id must match the stored setting
            // character for character.
            if (w.City.Id != locationCityId)
            {
                return;
            }
            string cityName = w.City.AreaCnName;
            // Takes the first temperature reading. An empty list gives null, which concatenates as
            // nothing, leaving only the unit text.
            string temperature = w.Live.Temperatures.FirstOrDefault() + WeatherLive.TemperatureUnitText;
            // The last phenomenon code is converted to display text. An empty list passes null to
            // the converter.
            string weatherPromt = global::Weather.Mobile.NumConverter.ToWeatherPhenomena(w.Live.WeatherPhenomenonNumbers.LastOrDefault());
            string humidity = w.Live.Humidities.LastOrDefault();
            // ActiveTiles lists the application's own tile first, so this addresses the main tile.
            ShellTile tile = ShellTile.ActiveTiles.First();
            // Properties left null in StandardTileData leave the tile's existing values unchanged,
            // so only the back content is replaced.
            StandardTileData tile_data = new StandardTileData();
            tile_data.BackContent = string.Format("{0} {1} {2} 湿度{3}%", cityName,  temperature, weatherPromt, humidity);
            tile.Update(tile_data);
        }

        
        /// <summary>
        /// 更新“次级磁贴”属性数据
        /// </summary>
        /// <param name="navigationUri"></param>
        /// <param name="ftitle"></param>
        /// <param name="fImage"></param>
        /// <param name="sTitle"></param>
        /// <param name="sContent"></param>
        /// <param name="sImage"></param>
        public static void UpdateSecondaryTile(string navigationUri, string ftitle, string fImage, string sTitle, string sContent, string sImage)
        {
            // A null or empty URI returns at once without touching any tile.
            if (string.IsNullOrEmpty(navigationUri))
            {
                return;
            }
            #region

            // Matches by exact string comparison of the tile's URI, so the argument must be
            // written the same way, e.g. "/MainPage.xaml?city=101".
            ShellTile tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString() == navigationUri);

            // Count = 0 clears the tile's badge number. RelativeOrAbsolute accepts both
            // application paths and isostore: URIs for the two images, and the Uri constructor
            // throws if either path is null.
            var tileData = new StandardTileData
            {
                Title = ftitle,
                BackgroundImage = new Uri(fImage, UriKind.RelativeOrAbsolute),
                Count = 0,
                BackTitle = sTitle,
                BackBackgroundImage = new Uri(sImage, UriKind.RelativeOrAbsolute),
            　　BackContent = sContent,
            };
            
            #endregion
            // When no pinned tile has that URI, the prepared data is discarded; this method never
            // creates a tile.
            if (tile != null)
            
                tile.Update(tileData);
            
        }

        /// <summary>
        /// 生成次级磁贴图片
        /// </summary>
        public string DynamicCreateTileF(string nav, string cityNum, string cityName, global::Weather.Mobile.Tiles.Models.Weather w)
        {
            // Phenomenon, humidity and wind values take the last element of each list, while
            // temperature takes the first.
            string weatherProm = w.Live.WeatherPhenomenonNumbers.LastOrDefault();

            // Must be non-null, because its Length sets the margins of the unit and phenomenon
            // text below.
            string temperature = w.Live.Temperatures.FirstOrDefault();
            string humidity = w.Live.Humidities.LastOrDefault();
            string windDirection =  w.Live.WindDirections.LastOrDefault();
            string windPower = w.Live.WindPowers.LastOrDefault();

            // Registers the PNG encoder with ImageTools, from which WriteToStream below picks an
            // encoder by the file name's extension.
            ImageTools.IO.Encoders.AddEncoder<PngEncoder>();

            // Rendered at 159 by 159 pixels. All elements are stacked in one vertical panel and
            // placed by their margins.
            Canvas canvas = new Canvas()
            {
                Width = 159,
                Height = 159

            };
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel()
            {
                Width = 159,
                Height = 159,
            };
            SolidColorBrush brush = new SolidColorBrush()
            {
                Color = System.Windows.Media.Color.FromArgb(255, 255, 255, 255)
            };
            // The converter's relative path is appended to the Weather.Mobile assembly's component
            // prefix. IgnoreImageCache makes the bitmap load fresh instead of reusing a cached
            // copy.
            System.Windows.Controls.Image image = new System.Windows.Controls.Image()
            {
                Source = new BitmapImage()
                {
                    UriSource = new Uri("/Weather.Mobile;component" + global::Weather.Mobile.NumConverter.ToTileWeatherPhenomenaImage(weatherProm), UriKind.Relative),
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                },
                HorizontalAlignment = System.Windows.HorizontalAlignment.Right,
                Stretch = Stretch.Fill,
                Width = 80,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Margin = new Thickness(80, 10, 10, 0),
            };
            // Stamps the render time, e.g. "14:05", in 24-hour form.
            TextBlock textBlockTime = new TextBlock()
            {
                Text = DateTime.Now.ToString("HH:mm"),
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 10, 0, 0),
                FontSize = 15,
                Foreground = brush,
            };
            // Names longer than four characters keep their first four plus "...", e.g. a
            // six-character name shows four characters and the ellipsis.
            TextBlock textBlockCity = new TextBlock()
            {
                Text = cityName.Length > 4 ? cityName.Substring(0, 4) + "..." : cityName,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 90, 0, 0),
                FontSize = 25,
                Foreground = brush,
            };
            // Holds temperature, unit and phenomenon on one horizontal row.
            System.Windows.Controls.StackPanel panelTemperature = new System.Windows.Controls.StackPanel()
            {
                Orientation = System.Windows.Controls.Orientation.Horizontal,
            };
            TextBlock textBlockTemperature = new TextBlock()
            {
                Text = temperature,
                FontSize = 30,
                Margin = new Thickness(10, 120, 0, 0),
                Foreground = brush,
            };
            // A temperature longer than two characters, e.g. "-12" rather than "25", pushes the
            // unit from a left margin of 40 to 50.
            TextBlock textBlockTemperatureUnitText = new TextBlock()
            {
                Text = WeatherLive.TemperatureUnitText,
                FontSize = 20,
                Margin = new Thickness(temperature.Length > 2 ? 50 : 40, 120, 0, 0),
                Foreground = brush,
            };
            // Shifted the same way as the unit: a left margin of 75 instead of 65 for temperatures
            // longer than two characters.
            TextBlock textBlockWeather = new TextBlock()
            {
                Text = global::Weather.Mobile.NumConverter.ToWeatherPhenomena(weatherProm),
                FontSize = 15,
                Margin = new Thickness(temperature.Length > 2 ? 75 : 65, 132, 0, 0),
                Foreground = brush,
            };
            panelTemperature.Children.Add(textBlockTemperature);
            panelTemperature.Children.Add(textBlockTemperatureUnitText);
            panelTemperature.Children.Add(textBlockWeather);

            //风向风力和湿度  
            TextBlock textBlockWindAndShishidu = new TextBlock()
            {
                FontSize = 14,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 152, 0, 0),
                Text = string.Format("{0}{1}级  湿度{2}%", NumConverter.ToWindDirection(windDirection), windPower, humidity),
                Foreground = brush,
            };



            // In a vertical StackPanel each child's top margin is added below the children before
            // it, so this order fixes the layout.
            panel.Children.Add(image);
            panel.Children.Add(textBlockTime);
            panel.Children.Add(textBlockCity);
            panel.Children.Add(panelTemperature);
            panel.Children.Add(textBlockWindAndShishidu);


            canvas.Children.Add(panel);
            // Renders the off-screen canvas into a bitmap with no transform applied.
            WriteableBitmap wb = new WriteableBitmap(canvas, null);

            // Converts the bitmap to an ImageTools image so it can be encoded as PNG.
            ExtendedImage src = wb.ToImage();

            // Files under Shared/ShellContent in isolated storage are the ones a tile can use as
            // an image through an isostore: URI.
            String RelativePath = "Shared/ShellContent/tiles";

            // One file per city, e.g. city "101" writes
            // "Shared/ShellContent/tiles/101F_LiveTile.png" and replaces it on every run.
            String file = RelativePath + "/" + cityNum + "F_LiveTile.png";
            IsolatedStorageFile isostore = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {

                // CreateDirectory also creates any missing parent folders in the path.
                if (!isostore.DirectoryExists(RelativePath))
                {
                    isostore.CreateDirectory(RelativePath);
                }
                // Create truncates the file, so a shorter PNG leaves no bytes of the previous image.
                using (IsolatedStorageFileStream stream = isostore.OpenFile(file, FileMode.Create))
                {
                    src.WriteToStream(stream, file);
                }
            }
            finally
            {
                if (isostore != null)
                {
                    // The store is disposed whether or not the write succeeded.
                    isostore.Dispose();
                }
            }


            // Returns a path relative to the isolated-storage root, not a URI.
            return file;
        }


        /// <summary>
        /// 生成次级磁贴图片
        /// </summary>
        public string DynamicCreateTileS(string nav, string cityNum, string cityName, global::Weather.Mobile.Tiles.Models.Weather w)
        {
            // Times[0].Week is expected to hold a weekday whose characters from index 2 onward
            // name the day, e.g. "星期三" gives "三".
            String today = w.Times[0].Week;
            // Index 1 is used as tomorrow and index 2 as the day after, so at least three
            // forecasts are required.
            List<Phone.WeatherForecast> forecasts = w.Forecasts;
           

            ImageTools.IO.Encoders.AddEncoder<PngEncoder>();
            // Seven day names in Monday-to-Sunday order; a name's position is its index in this
            // array.
            string[] weekNames = new string[] { "一", "二", "三", "四", "五", "六", "日" };
            string todayWeek = today.Substring(2);
            int i = 0;
            // Select pairs each name with its position through the captured counter i, e.g. "三"
            // gives 2. If today's name is absent, FirstOrDefault returns null and reading .index
            // throws, so Week must end in one of these names.
            int todayIndex = weekNames.Select(c => new { index = i++, week = c }).FirstOrDefault(c=>c.week == todayWeek).index;
            // Wraps past Sunday: when today is index 6, tomorrow is 0 and the day after is 1.
            int tomorrowIndex = (todayIndex + 1) > 6 ? 0 : (todayIndex + 1);
            int afterTomorrowIndex = (tomorrowIndex + 1) > 6 ? 0 : (tomorrowIndex + 1);


            // This image is 173 by 173 pixels, larger than the 159-pixel current-conditions image.
            Canvas canvas = new Canvas()
            {
                Width = 173,
                Height = 173

            };
            System.Windows.Controls.StackPanel panel = new System.Windows.Controls.StackPanel()
            {
                Width = 173,
                Height = 173,
            };
            SolidColorBrush brush = new SolidColorBrush()
            {
                Color = System.Windows.Media.Color.FromArgb(255, 255, 255, 255)
            };
            // The daytime phenomenon code of tomorrow's forecast picks the icon for the upper
            // half.
            System.Windows.Controls.Image image = new System.Windows.Controls.Image()
            {
                Source = new BitmapImage()
                {
                    UriSource = new Uri("/Weather.Mobile;component" + global::Weather.Mobile.NumConverter.ToTileWeatherPhenomenaImage(forecasts[1].DaytimeWeatherPhenomenonNumber), UriKind.Relative),
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                },
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Stretch = Stretch.Fill,
                Width = 60,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Margin = new Thickness(110, 10, 30, 0),
            };

            TextBlock textBlockWeek1 = new TextBlock()
            {
                Text = "星期" + weekNames[tomorrowIndex],
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 20, 0, 0),
                FontSize = 18,
                Foreground = brush,
            };
            // Shows the daytime then night temperature, e.g. 25 and 18 become "25<unit>-18<unit>".
            TextBlock textBlockTemperature1 = new TextBlock()
            {
                Text = forecasts[1].DaytimeTemperature + WeatherLive.TemperatureUnitText + "-" + forecasts[1].NightTemperature + WeatherLive.TemperatureUnitText,
                FontSize = 14,
                Margin = new Thickness(10, 42, 0, 0),
                Foreground = brush,
            };
            // Only the daytime wind direction and power are shown.
            TextBlock textBlockWind1 = new TextBlock()
            {
                FontSize = 12,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 60, 0, 0),
                Text = string.Format("{0} {1}", NumConverter.ToWindDirection(forecasts[1].DaytimeWindDirectionNumber), NumConverter.ToWindPower(forecasts[1].DaytimeWindPowerNumber)),
                Foreground = brush,
            };

            //分割线
            TextBlock textBlockHR = new TextBlock()
            {
                Text = "------------------------------------------------------------------------------------------------------------------------------",
                Margin = new Thickness(0, 84, 0, 5),
                FontSize = 5,
                Foreground = brush,
                Opacity = 0.3

            };
            // The day after tomorrow's icon sits at top margin 90, below the faint dashed
            // separator.
            System.Windows.Controls.Image image2 = new System.Windows.Controls.Image()
            {
                Source = new BitmapImage()
                {
                    UriSource = new Uri("/Weather.Mobile;component" + global::Weather.Mobile.NumConverter.ToTileWeatherPhenomenaImage(forecasts[2].DaytimeWeatherPhenomenonNumber), UriKind.Relative),
                    CreateOptions = BitmapCreateOptions.IgnoreImageCache,
                },
                HorizontalAlignment = System.Windows.HorizontalAlignment.Center,
                Stretch = Stretch.Fill,
                Width = 60,
                VerticalAlignment = System.Windows.VerticalAlignment.Top,
                Margin = new Thickness(110, 90, 30, 0),
            };
            TextBlock textBlockWeek2 = new TextBlock()
            {
                Text = "星期" + weekNames[afterTomorrowIndex],
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 100, 0, 0),
                FontSize = 18,
                Foreground = brush,
            };
            TextBlock textBlockTemperature2 = new TextBlock()
            {
                Text = forecasts[2].DaytimeTemperature + WeatherLive.TemperatureUnitText + "-" + forecasts[2].NightTemperature + WeatherLive.TemperatureUnitText,
                FontSize = 14,
                Margin = new Thickness(10, 122, 0, 0),
                Foreground = brush,
            };
            TextBlock textBlockWind2 = new TextBlock()
            {

                FontSize = 12,
                HorizontalAlignment = System.Windows.HorizontalAlignment.Left,
                Margin = new Thickness(10, 140, 0, 0),
                Text = string.Format("{0} {1}", NumConverter.ToWindDirection(forecasts[2].DaytimeWindDirectionNumber), NumConverter.ToWindPower(forecasts[2].DaytimeWindPowerNumber)),
                Foreground = brush,
            };


            // Tomorrow's block comes first, then the separator, then the day after tomorrow; this
            // stacking order sets their vertical positions.
            panel.Children.Add(image);
            panel.Children.Add(textBlockWeek1);
            panel.Children.Add(textBlockTemperature1);
            panel.Children.Add(textBlockWind1);
            panel.Children.Add(textBlockHR);
            panel.Children.Add(image2);
            panel.Children.Add(textBlockWeek2);
            panel.Children.Add(textBlockTemperature2);
            panel.Children.Add(textBlockWind2);


            canvas.Children.Add(panel);
            // Rendered and encoded in the same way as the current-conditions image.
            WriteableBitmap wb = new WriteableBitmap(canvas, null);
            ExtendedImage src = wb.ToImage();
            String RelativePath = "Shared/ShellContent/tiles";

            // The "S_LiveTile.png" suffix differs from the "F_LiveTile.png" file, so both images
            // for one city can exist side by side.
            String file = RelativePath + "/" + cityNum + "S_LiveTile.png";
            IsolatedStorageFile isostore = IsolatedStorageFile.GetUserStoreForApplication();
            try
            {
                if (!isostore.DirectoryExists(RelativePath))
                {
                    isostore.CreateDirectory(RelativePath);
                }
                // FileMode.Create truncates an existing file, so no bytes from a longer earlier
                // image remain.
                using (IsolatedStorageFileStream stream = isostore.OpenFile(file, FileMode.Create))
                {
                    src.WriteToStream(stream, file);
                }
            }
            finally
            {
                if (isostore != null)
                {
                    isostore.Dispose();
                }
            }

            // Like DynamicCreateTileF, returns the path relative to the isolated-storage root.
            return file;
        }
    }
}
