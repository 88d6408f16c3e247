/*
 * Pushes weather text and images to the phone's Start tiles. SetApplicationTile picks a city from
 * RequestContext.CityCollection (the lock-screen city, else the default city) and writes one
 * summary line to the application tile. The Flip methods wrap their arguments in FlipTileData for
 * the primary tile, for a tile found by URI, or for a tile the caller supplies. UpdateTiles walks
 * every pinned tile whose URI carries a city number and converts that city's view model with
 * MoblieModelsToTileModels. It then hands the result to UpdateSingleDetialsTile, which renders
 * flip data and creates or updates the tile. All state read here is static and lives in
 * RequestContext, SettingsViewModel and GlobalViewModel.
 */
using Coding4Fun.Phone.Controls;
using Microsoft.Phone.Shell;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using Weather.Mobile.Tiles;
using Weather.Mobile.Tiles.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Weather.Mobile.ViewModels.ViewModel.Weather;

namespace Weather.Mobile.Tile
{
    public class TileHelper
    {
        #region 磁贴更新

        /// <summary>
        /// 一次性设置App磁贴显示文本
        /// </summary>
        public static void SetApplicationTile()
        {
            // city stays null unless one of the two branches below finds it, and a null city ends
            // the method without touching the tile.
            CityContext city = null;
            // The lock screen shows this text, so a lock-screen city, where one is set, comes first.
            var baseCityNumber = string.IsNullOrEmpty(Models.Settings.LockScreenCity) ? SettingsViewModel.DefaultCity : Models.Settings.LockScreenCity;
            
            // A default city that is set but absent from the collection falls through both
            // branches, so city stays null and no update happens.
            if (!String.IsNullOrEmpty(baseCityNumber) && RequestContext.CityCollection.ContainsKey(baseCityNumber))
            {
                city = RequestContext.CityCollection[baseCityNumber];
            }
            else if (String.IsNullOrEmpty(baseCityNumber))
            {
                // With no default set, the first entry of the collection is used; on an empty
                // collection FirstOrDefault yields a default pair whose Value is null, which the
                // check below turns into an early return.
                city = RequestContext.CityCollection.FirstOrDefault().Value;
            }

            if (city == null)
            {
                return;
            }

            var name = city.WeatherDataObject.Live.CityName;

            // The unit text is appended directly, so a Temperature of "25" and a unit text of "°C"
            // give "25°C".
            var temp = city.WeatherDataObject.Live.Temperature + GlobalViewModel.Global.TemperatureUnitText;

            var phenomenon = GlobalViewModel.ToWeatherPhenomena(city.WeatherDataObject.Live.WeatherPhenomenaNumber);

            var humidity = city.WeatherDataObject.Live.Humiditiy;

            // Only the title and one content line are passed; name N, temperature 25°C, phenomenon
            // text P and humidity 60 produce "N 25°C P 湿度60%".
            Weather.Mobile.Tiles.TileHelper.UpdateApplicationTile("中国天气通", "", "",
                                    $"{name} {temp} {phenomenon} 湿度{humidity}%", "");
        }

        /// <summary>
        /// 更新主磁贴的Flip形式显示文本
        /// </summary>
        public static void SetPrimaryTileFlip(string title,
                             string backTitle, string backContent, string wideBackContent, int count,
                             Uri smallBackgroundImage, Uri backgroundImage, Uri backBackgroundImage,
                             Uri wideBackgroundImage, Uri wideBackBackgroundImage)
        {
            //******* 磁帖文本 ******************            
            if (string.IsNullOrEmpty(title))
                return;


            // The application's primary tile is always the first entry in ActiveTiles, so this
            // targets the app tile rather than a pinned city tile.
            var curTile = ShellTile.ActiveTiles.First();
            if (curTile != null)
            {
                var tileData = new FlipTileData
                {
                    Title = title,
                    BackTitle = backTitle,
                    BackContent = backContent,
                    WideBackContent = wideBackContent,
                    Count = count,
                    SmallBackgroundImage = smallBackgroundImage,
                    BackgroundImage = backgroundImage,
                    BackBackgroundImage = backBackgroundImage,
                    WideBackgroundImage = wideBackgroundImage,
                    WideBackBackgroundImage = wideBackBackgroundImage,

                };


                curTile.Update(tileData);
            }
        }

        /// <summary>
        /// 更新副磁贴的Flip形式显示文本
        /// </summary>
        public static void UpdateSecondaryTileFlip(string navigationUri, string title,
                             string backTitle, string backContent, string wideBackContent, int count,
                             Uri smallBackgroundImage, Uri backgroundImage, Uri backBackgroundImage,
                             Uri wideBackgroundImage, Uri wideBackBackgroundImage)
        {
            //******* 磁帖文本 ******************            
            if (string.IsNullOrEmpty(navigationUri))
                return;

            // Tiles are matched by the exact string form of their navigation URI, so the caller
            // must pass the same relative URI used when the tile was created.
            var curTile = ShellTile.ActiveTiles.FirstOrDefault(x=>x.NavigationUri.ToString()==navigationUri);
            
            
            var tileData = new FlipTileData
            {
                Title = title,
                BackTitle = backTitle,
                BackContent = backContent,
                WideBackContent = wideBackContent,
                Count = count,
                SmallBackgroundImage = smallBackgroundImage,
                BackgroundImage = backgroundImage,
                BackBackgroundImage = backBackgroundImage,
                WideBackgroundImage = wideBackgroundImage,
                WideBackBackgroundImage = wideBackBackgroundImage,
            };
            if (curTile==null)
            {
                // When no tile matches, one is pinned here; the true argument enables the wide
                // tile size, which the wide image and content fields need.
                ShellTile.Create(new Uri(navigationUri, UriKind.Relative), tileData, true);
            }
            else
                curTile.Update(tileData);

            tileData = null;
        }


        /// <summary>
        /// 更新副磁贴的Flip形式显示文本
        /// </summary>
        public static void SetSecondaryTileFlip(ShellTile curTile, string title,
                             string backTitle, string backContent, string wideBackContent, int count,
                             Uri smallBackgroundImage, Uri backgroundImage, Uri backBackgroundImage,
                             Uri wideBackgroundImage, Uri wideBackBackgroundImage)
        {
            //******* 磁帖文本 ******************            
            var tileData = new FlipTileData
            {
                Title = title,
                BackTitle = backTitle,
                BackContent = backContent,
                WideBackContent = wideBackContent,
                Count = count,
                SmallBackgroundImage = smallBackgroundImage,
                BackgroundImage = backgroundImage,
                BackBackgroundImage = backBackgroundImage,
                WideBackgroundImage = wideBackgroundImage,
                WideBackBackgroundImage = wideBackBackgroundImage,

            };

            // Unlike the other two methods, the caller supplies the ShellTile itself, and a null
            // tile throws here.
            curTile.Update(tileData);
        }

        /// <summary>
        /// Copies a view model into the tile library's Weather model field by field, temperatures
        /// raw, since the tile models convert them to the unit when read. Forecasts are
        /// copied as given, while missing live data yields an empty WeatherLive and missing Times
        /// an empty list, so the result never has a null Live or Times.
        /// </summary>
        public static Tiles.Models.Weather MoblieModelsToTileModels(WeatherViewModel w)
        {
            var forecasts = new List<WeatherForecast>();
            foreach (var item in w.Weather.Forecasts)
            {
                forecasts.Add(new WeatherForecast
                {
                    DaytimeTemperature = item._daytimeTemperature,
                    DaytimeWeatherPhenomenonNumber = item.DaytimeWeatherPhenomenonNumber,
                    DaytimeWindDirectionNumber = item.DaytimeWindDirectionNumber,
                    DaytimeWindPowerNumber = item.DaytimeWindPowerNumber,
                    NightTemperature = item._nightTemperature,
                    NightWeatherPhenomenonNumber = item.NightWeatherPhenomenonNumber,
                    NightWindDirectionNumber = item.NightWindDirectionNumber,
                    NightWindPowerNumber = item.NightWindPowerNumber,
                    SunriseTime = item.SunriseTime,
                    SunsetTime = item.SunsetTime,
                });
            }

            var live = new WeatherLive();
            // Both the live wrapper and its inner Live object must exist; otherwise the empty
            // WeatherLive created above is kept.
            if (w.Live != null && w.Live.Live != null)
            {
                var weatherLive = w.Live.Live;
                live = new WeatherLive
                {
                    Humidities = weatherLive.Humidities,
                    Precipitations = weatherLive.Precipitations,
                    ReleaseTime = weatherLive.ReleaseTime,
                    Temperatures = weatherLive._temperatures,
                    WeatherPhenomenonNumbers = weatherLive.WeatherPhenomenonNumbers,
                    WindDirections = weatherLive.WindDirections,
                    WindPowers = weatherLive.WindPowers,
                };
            }

            var times = new List<WeatherTime>();
            if (w.Weather.Times != null)
            {
                foreach (var time in w.Weather.Times)
                {
                    times.Add(new WeatherTime
                    {
                        AlmanacInfo = time.AlmanacInfo,
                        AlmanacTaboo = time.AlmanacTaboo,
                        CarLimitNum = time.CarLimitNum,
                        Constellation = time.Constellation,
                        Festival = time.Festival,
                        LunarCalendar = time.LunarCalendar,
                        LunarDay = time.LunarDay,
                        LunarStatement = time.LunarStatement,
                        SolarCalendar = time.SolarCalendar,
                        SolarTerms = time.SolarTerms,
                        Timezone = time.Timezone,
                        Week = time.Week,
                        Zodiac = time.Zodiac,
                    });
                }
            }
            return new Tiles.Models.Weather
            {
                Forecasts = forecasts,
                Live = live,
                Times = times,
            };
        }
        #endregion

        #region 磁贴刷新


        /// <summary>
        /// 更新所有细节磁贴
        /// </summary>
        public static void UpdateTiles()
        {
            #region  刷新其余磁贴


            // Selects pinned city tiles: any navigation URI containing /MainPage.xaml?city=
            // followed by digits, with the digits captured as citynum.
            List<ShellTile> tiles = ShellTile.ActiveTiles.Where(c =>Regex.IsMatch(c.NavigationUri.OriginalString,@"/MainPage\.xaml\?city=(?<citynum>\d+)")).ToList();

            foreach (var tile in tiles)
            {
                var citynum = Regex.Match(tile.NavigationUri.OriginalString,@"/MainPage\.xaml\?city=(?<citynum>\d+)").Groups["citynum"].Value;

                // The URI is rebuilt from the captured number, so city=42 gives
                // "/MainPage.xaml?city=42"; UpdateSingleDetialsTile finds the tile by whole-string
                // equality against this value.
                var nav = "/MainPage.xaml?city=" + citynum;

                var city = RequestContext.CityCollection[citynum];

                var weatherViewModel = city.WeatherDataObject;

                // Cities without forecast or live data are skipped, leaving their tile as it was.
                if (weatherViewModel.Weather == null || weatherViewModel.Weather.Live == null)
                {
                    continue;
                }

                var w = MoblieModelsToTileModels(weatherViewModel);

                UpdateSingleDetialsTile(nav, citynum, weatherViewModel.Weather.City.AreaCnName, w);
            }
            #endregion
        }

        /// <summary>
        /// 更新单个详细磁贴
        /// </summary>
        public static void UpdateSingleDetialsTile(string nav, string cityNum, string cityName, Tiles.Models.Weather w)
        {
            // An empty nav stops the method before any image is rendered.
            if (string.IsNullOrEmpty(nav))
            {
                return;
            }
            var curTile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString().Equals(nav));
            // TileToImage builds the flip data, including its images, from the city number, the
            // name and the converted weather.
            var tileData = new Tiles.TileToImage().GetDetialFlipTileData(cityNum, cityName, w);

            // 创建磁贴
            if (curTile == null)
            {
                // A missing tile is created with wide support enabled, as in
                // UpdateSecondaryTileFlip.
                ShellTile.Create(new Uri(nav, UriKind.Relative), tileData, true);
            }
            else
                curTile.Update(tileData);

            tileData = null;
        }
        #endregion

    }
}
