/*
 * Serves as app-wide bindable state plus a set of static converters. One instance, created by the
 * static constructor and exposed as Global, carries loading, data and city-name flags that raise
 * change notifications for binding. Launching starts a single GPS lookup per process.
 * GetCurrCityNum picks a city number from the query, the saved cities or a location lookup, and
 * saves what it finds. The remaining static helpers turn weather, wind and index codes into asset
 * paths or text, and several of them choose day or night images by the hour.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using System.Windows.Input;
using System.Device.Location;
using System.Text.RegularExpressions;
using VeldaNia;
using UserData = Weather.Mobile.Models.UserData;
using Weather.Mobile.Core.Helpers;

namespace Weather.Mobile.ViewModels.ViewModel
{
    public class GlobalViewModel : ViewModelBase
    {
        /// <summary>
        /// 加个锁，防止非UI线程访问
        /// </summary>
        static readonly object LockObj = new object();

        #region 全局属性

        /// <summary>
        /// 是否正在载入中
        /// </summary>
        private bool _isLoading;
        /// <summary>
        /// Like the other properties here, the setter raises PropertyChanged on every assignment,
        /// even when the value has not changed.
        /// </summary>
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        /// <summary>
        /// 是否有数据
        /// </summary>
        private bool _hasData;
        public bool HasData
        {
            get
            {
                return _hasData;
            }
            set
            {
                _hasData = value;
                OnPropertyChanged("HasData");
            }
        }

        /// <summary>
        /// Static, so it is shared across instances for the life of the process; only Launching
        /// reads and sets it.
        /// </summary>
        private static bool IsStarted { get; set; }

        /// <summary>
        /// 是否暂时还没有数据
        /// </summary>
        private bool _noData;
        public bool NoData
        {
            set
            {
                _noData = value;
                OnPropertyChanged("NoData");
            }
            get
            {
                return _noData;
            }
        }

        /// <summary>
        /// 城市名
        /// </summary>
        private string _cityName;
        public string CityName
        {
            get
            {
                return _cityName;
            }
            set
            {
                _cityName = value;
                OnPropertyChanged("CityName");
            }
        }

        /// <summary>
        /// 全局的data context
        /// </summary>
        public static GlobalViewModel Global { get; set; }

        /// <summary>
        /// Read from Settings on each access; call TemperatureUnitTextChanged after the unit
        /// changes so that bindings fetch the new text.
        /// </summary>
        public string TemperatureUnitText { get { return Models.Settings.TemperatureUnitText; } }

        /// <summary>
        /// 通知属性已经改变
        /// </summary>
        public void TemperatureUnitTextChanged()
        {
            OnPropertyChanged("TemperatureUnitText");
        }

        #endregion

        static GlobalViewModel()
        {
            // Runs once, before the type is first used, so Global exists before any binding reads
            // it.
            Global = new GlobalViewModel();
        }

        /// <summary>
        /// 开始刷新数据
        /// </summary>
        public void StartLoading()
        {
            lock (LockObj)
            {
                // Both methods write to the shared Global rather than to this instance, so calling
                // them on any instance updates the bound state.
                Global.IsLoading = true;
            }
        }

        /// <summary>
        /// 结束（页面刷新）
        /// </summary>
        public void EndLoading()
        {
            lock (LockObj)
            {
                Global.IsLoading = false;
            }
        }

        /// <summary>
        /// 设置城市名
        /// </summary>
        public void SetCityName(string cityName)
        {
            CityName = cityName;
        }

        /// <summary>
        /// 启动
        /// </summary>
        public void Launching()
        {
            // The static flag makes the first call the only one that starts a location lookup for
            // the life of the process; it runs only while automatic location is on.
            if (!IsStarted && Models.Settings.OpenGPSLocateSetting)
            {

                // Queued on the UI dispatcher; the lambda discards the Task from
                // GetCityByCurrentGPS, so the City it finds is not used here.
                Deployment.Current.Dispatcher.BeginInvoke(
                    () =>
                    {
                        GetCityByCurrentGPS();
                    }
                    );
                // Set right after queueing and before the lookup has run, so a second call made in
                // the meantime still does not start another lookup.
                IsStarted = true;
            }
        }

        /// <summary>
        /// Chooses the city number in priority order: a non-empty query argument, then the first
        /// saved city, then a location lookup. For example, with no query and saved cities ["A",
        /// "B"], "A" is returned and location is never touched.
        /// </summary>
        public static async Task<string> GetCurrCityNum(string queryCityNum)
        {
            if (!string.IsNullOrEmpty(queryCityNum))
            {
                return queryCityNum;
            }

            var savedCityNum = MyCityViewEntity.GetMyCity().FirstOrDefault();

            if (savedCityNum != null)
            {
                return savedCityNum;
            }

            var watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.High);

            // When the new watcher's Status is Ready, the fixed number below is returned and
            // nothing is saved; otherwise a lookup follows.
            if (watcher.Status == GeoPositionStatus.Ready)
            {
                return "101230101";
            }
            watcher.MovementThreshold = 20;
            // The lookup uses fixed coordinate strings, passed longitude first and latitude
            // second, the same argument order as in GetCityByCurrentGPS.
            queryCityNum = await City.GetCityByIp("116.4491166", "39.9024854");

            // The number is saved only when it matches a known city Id; a number that matches
            // nothing is still returned.
            City city = City.Cities.FirstOrDefault(c => c.Id == queryCityNum);
            if (city != null)
            {
                MyCityViewEntity.AddMyCity(city.Id);
            }
            return queryCityNum;
        }

        public static bool IsEnableGPS()
        {
            var watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.High);
            // A watcher reports its status only once started: GPS counts as on when it starts
            // within half a second, as in GetCityByCurrentGPS, and it is stopped again.
            bool started = watcher.TryStart(false, TimeSpan.FromSeconds(0.5));
            watcher.Stop();
            return started;
        }

        public static async Task<City> GetCityByCurrentGPS()
        {
            // Stays null when the watcher does not start within half a second, when the position
            // is unknown, or when the lookup returns an empty string.
            City loadResult = null;
            var watcher = new GeoCoordinateWatcher(GeoPositionAccuracy.High);
            bool started = watcher.TryStart(false, TimeSpan.FromSeconds(0.5));
            if (started)
            {
                var coordinate = watcher.Position.Location;
                if (!coordinate.IsUnknown)
                {
                    string cityNum = await City.GetCityByIp(coordinate.Longitude.ToString(), coordinate.Latitude.ToString());
                    //存储最近GPS定位的城市，这个地方用于设置界面的定位城市
                    UserData.GpsCityList = UserData.GpsCityList.Update(0, UserData.GpsCityList[1]).ToArray();

                    // An empty result leaves loadResult null and skips writing the new location.
                    if (cityNum != string.Empty)
                    {
                        // The number is cut into prefixes: its first seven characters become
                        // CityId, its first five become ProvinceId, and the whole number is
                        // CountyId. For a nine-character number "abcdefghi" that gives "abcdefg",
                        // "abcde" and "abcdefghi". A number shorter than seven characters makes
                        // Substring throw.
                        var location = new Location
                            {
                                CityId = cityNum.Substring(0, 7),
                                ProvinceId = cityNum.Substring(0, 5),
                                CountryId = "0086",
                                CountyId = cityNum,
                                Lati = coordinate.Latitude.ToString(),
                                Long = coordinate.Longitude.ToString()
                            };
                        // Slot 1 of GpsCityList receives the newly built location.
                        UserData.GpsCityList = UserData.GpsCityList.Update(1, location).ToArray();
                        // The City is looked up by the full number and can still be null if no
                        // known city has that Id.
                        loadResult = City.Cities.FirstOrDefault(c => c.Id == cityNum);
                    }
                }
            }
            // Stopped on both the started and the not-started paths.
            watcher.Stop();
            return loadResult;
        }

        /// <summary>
        /// 更新间隔转换
        /// </summary>
        /// <param name="key"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        public static int ToUpdateInterval(int key = 0, int value = 0)
        {
            // Maps a setting index (key) to an interval (value): 0→0, 1→1, 2→3, 3→8. A positive
            // key returns its value, so key 2 gives 3. Otherwise a positive value returns its key,
            // so value 8 gives 3, and a value missing from the table gives 0, the key of the
            // default pair. A key above 3 throws KeyNotFoundException.
            var dic = new Dictionary<int, int>
                {
                    {0, 0},
                    {1, 1},
                    {2, 3},
                    {3, 8}
                };

            if (key > 0)
            {
                return dic[key];
            }
            if (value > 0)
            {
                return dic.FirstOrDefault(c => c.Value == value).Key;
            }
            return 0;
        }

        //生活指数图片地址
        public static string ToIndexImage(string num)
        {
            // The code goes into the path unchanged, so "3" gives "../Assets/Index/3.png".
            return string.Format("../Assets/Index/{0}.png", num);
        }

        //风力图片地址
        public static string ToWindPowerImage(string num)
        {
            // A null or empty code falls back to "0", giving "../Assets/WindPower/1/0.png".
            return string.Format("../Assets/WindPower/1/{0}.png", string.IsNullOrEmpty(num) ? "0" : num);
        }

        //风向图片地址
        public static string ToWindDirectionImage(string num)
        {
            // Codes 0 and 9 share "0.png", and codes 1 to 8 each pick a direction image, so "3"
            // gives "../Assets/WindDirection/1/es.png". A missing code is read as 0, a non-numeric
            // one makes int.Parse throw FormatException, and a number outside 0 to 9 throws
            // KeyNotFoundException.
            var numDic = new Dictionary<int, string>
                {
                    {0, "0.png"},
                    {1, "en.png"},
                    {2, "e.png"},
                    {3, "es.png"},
                    {4, "s.png"},
                    {5, "ws.png"},
                    {6, "w.png"},
                    {7, "wn.png"},
                    {8, "n.png"},
                    {9, "0.png"}
                };
            return string.Format("../Assets/WindDirection/1/{0}", numDic[int.Parse(string.IsNullOrEmpty(num) ? "0" : num)]);
        }

        //风向统计图片地址
        public static string ToWindDirectionChartImage(string num)
        {
            // Unlike ToWindDirectionImage, this table covers only 1 to 8 and has no fallback for
            // empty input, so 0, 9, null or an empty string throws.
            var numDic = new Dictionary<int, string>
                {
                    {1, "en.png"},
                    {2, "e.png"},
                    {3, "es.png"},
                    {4, "s.png"},
                    {5, "ws.png"},
                    {6, "w.png"},
                    {7, "wn.png"},
                    {8, "n.png"}
                };
            return string.Format("../Assets/WindDirection/3/{0}", numDic[int.Parse(num)]);
        }


        //磁贴图片地址
        public static string ToTileWeatherPhenomenaImage(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                // Only a two-character code with a leading zero is shortened: "07" becomes "7" and
                // "00" becomes "0", while "17" and "007" stay as they are.
                num = num.Remove(0, 1);
            }
            //当天由晚上转到白天时
            var hours = Convert.ToDateTime(RequestContext.Current.City.WeatherDataObject.Live.ReleaseTime).Hour;
            // Day or night comes from the hour of the current city's live release time, not from
            // the device clock. Hours 20 to 23 and 0 to 7 count as night, so a 19:30 release gives
            // the day image. These paths begin with "/Assets" rather than "../Assets".
            if (hours < 8 || hours >= 20)
            {
                return string.Format("/Assets/Night/night{0}.png", num);
            }
            return string.Format("/Assets/Day/day{0}.png", num);
        }

        //天气现象图片地址
        public static string ToWeatherPhenomenaImage(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                num = num.Remove(0, 1);
            }

            //当天由晚上转到白天时
            var hours = Convert.ToDateTime(RequestContext.Current.City.WeatherDataObject.Live.ReleaseTime).Hour;
            // Uses the same release-time hour rule as the tile image; the called methods strip the
            // code again, which leaves an already single-digit code unchanged.
            if (hours < 8 || hours >= 20)
            {
                return ToNightWeatherPhenomenaImage(num);
            }
            return ToDayWeatherPhenomenaImage(num);
        }

        //天气现象日间图片地址
        public static string ToDayWeatherPhenomenaImage(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                num = num.Remove(0, 1);
            }
            // For example, "03" gives "../Assets/Day/day3.png".
            return string.Format("../Assets/Day/day{0}.png", num);
        }

        //天气现象夜间图片地址
        public static string ToNightWeatherPhenomenaImage(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                num = num.Remove(0, 1);
            }
            // Same stripping as the day version, so "03" gives "../Assets/Night/night3.png".
            return string.Format("../Assets/Night/night{0}.png", num);
        }

        //天气现象日间小图片地址
        public static string ToDayWeatherPhenomenaImageSmall(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                num = num.Remove(0, 1);
            }
            // The small variants differ only in folder, so "03" gives
            // "../Assets/DaySmall/day3.png".
            return string.Format("../Assets/DaySmall/day{0}.png", num);
        }

        //天气现象夜间小图片地址
        public static string ToNightWeatherPhenomenaImageSmall(string num)
        {
            //替换掉前面一位零
            if (new Regex("^0[0-9]$").IsMatch(num))
            {
                num = num.Remove(0, 1);
            }
            return string.Format("../Assets/NightSmall/night{0}.png", num);
        }

        //天气预警图片
        public static string ToWeatherEarlyWarningImage(string num)
        {
            // No leading zero is stripped here, so "03" stays "03" in the path.
            return string.Format("../Assets/Warning/{0}.png", num);
        }

        #region 数字转换文本为单位

        //天气现象
        public static string ToWeatherPhenomena(string num)
        {
            var result = NumConverter.ToWeatherPhenomena(num);
            if (string.IsNullOrEmpty(result))
            {
                // A null or empty result from the converter falls back to the fixed text "晴"
                // instead of passing the empty value through.
                return "晴";
            }
            return result;
        }

        //风向
        public static string ToWindDirection(string num)
        {
            // Passed straight through, with no fallback for an empty result.
            return NumConverter.ToWindDirection(num);
        }

        //风力
        public static string ToWindPower(string num)
        {
            return NumConverter.ToWindPower(num);
        }

        //降水量
        public static string ToYPrecipitation(string num)
        {
            // Parses with the current culture and rounds to one decimal, so "2.36" gives "2.4"; a
            // non-numeric string throws FormatException.
            return Math.Round(double.Parse(num), 1).ToString();
        }

        //用于设置返回值
        public static string MatchWeatherPhenomenon(string livePhenomenon, string dayPhenomenon, string nightPhenomenon)
        {
            // A code passes when the pattern matches. The first alternative is anchored only at
            // the end, so any string ending in 0 followed by a digit matches, such as "05" or
            // "105"; the others accept exactly 10 to 39, 40, 53 or 99. A matching live code wins
            // at any time of day.
            if (Regex.IsMatch(livePhenomenon, @"0[0-9]$|^[1-3]\d$|^40$|^53$|^99$"))
            {
                return livePhenomenon;
            }
            if (Regex.IsMatch(dayPhenomenon, @"0[0-9]$|^[1-3]\d$|^40$|^53$|^99$"))
            {
                // The day code is used only from 08:00 to 19:59 by the device clock, whereas the
                // image helpers use the release time.
                if (DateTime.Now.Hour >= 8 && DateTime.Now.Hour < 20)
                {
                    return dayPhenomenon;
                }
            }
            // Night covers 20:00 to 07:59, so a valid code for the other half of the day is
            // ignored.
            if (Regex.IsMatch(nightPhenomenon, @"0[0-9]$|^[1-3]\d$|^40$|^53$|^99$"))
            {
                if (DateTime.Now.Hour >= 20 || DateTime.Now.Hour < 8)
                {
                    return nightPhenomenon;
                }
            }
            // For example, live "45" with day "01" and night "xx" at 22:00 gives "00": the live
            // code fails the pattern, the day code is outside its hours, and the night code fails
            // the pattern.
            return "00";
        }
        #endregion
    }
}
