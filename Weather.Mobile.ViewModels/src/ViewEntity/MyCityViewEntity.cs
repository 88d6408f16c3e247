/*
 * Holds one city's display fields and static helpers that maintain the user's city list. The list
 * lives in Settings.CityListSetting, and additions and deletions are also recorded in UserData
 * collections. Additions are kept as well in a separate SettingsStorage list. Each helper that
 * changes the list writes it back through the CityListSetting setter. The default-city setting is
 * handed on whenever the default city is deleted. Lookups translate between city numbers,
 * positions in the list and area names taken from City.Cities.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Controls;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
namespace Weather.Mobile.ViewModels.ViewEntity
{
    public class MyCityViewEntity
    {
        /// <summary>
        /// SettingsStorage key of the list that AddMyCity appends each added city number to.
        /// </summary>
        private const string AddCityListSettingKey = "AddCityListSettingKey";
        public string Id { get; set; }
        public string AreaName { get; set; }
        public string AreaPinyin { get; set; }
        public string CityName { get; set; }
        public string ProvinceName { get; set; }
        public string WeatherPhenomenaNumber { get; set; }
        public string DaytimeTemperature { get; set; }
        public string NightTemperature { get; set; }
        public string WindPower { get; set; }
        public string WindDirection { get; set; }
        public bool IsTiling { get; set; }
        public bool IsLockScreening { get; set; }
        public List<WarningViewEntity> Warnings { get; set; }
        /// <summary>
        /// 添加城市
        /// </summary>
        /// <param name="cityNum">cityNum</param>
        public static void AddMyCity(string cityNum)
        {
            // There is no duplicate check, so adding the same number twice records it twice in
            // every store below.
            Settings.CityListSetting.Add(cityNum);
            UserData.AddCityList.Add(cityNum);
            UserData.AddMyAddCityList(cityNum);
            //添加我的城市
            var list = SettingsStorage.Get<List<string>>(AddCityListSettingKey, new List<string>());
            list.Add(cityNum);
            SettingsStorage.Set(AddCityListSettingKey, list);
            //如果用户是第一次添加城市，设置为默认城市
            if (Settings.CityListSetting.Count == 1)
            {
                SettingsStorage.Set("DefaultCity", cityNum);
            }
        }
        /// <summary>
        /// 更改我的城市位置
        /// </summary>
        /// <param name="index">index</param>
        /// <param name="cityNum">cityNum </param>
        public static void MoveMyCity(int index, string cityNum)
        {
            // The city is removed first, so index is a position in the shortened list: with
            // [A,B,C], MoveMyCity(2, "A") gives [B,C] and then [B,C,A]. An index past the end
            // throws from List.Insert. An unknown number changes nothing.
            var list = Settings.CityListSetting;
            if (list.Contains(cityNum))
            {
                list.Remove(cityNum);
                list.Insert(index, cityNum);
                Settings.CityListSetting = list;
            }
        }
        /// <summary>
        /// 删除我的城市
        /// </summary>
        /// <param name="cityNum">cityNum</param>
        public static void DeleteMyCity(string cityNum)
        {
            // The number is recorded as deleted even when it is not in the city list.
            UserData.DeleteCityList.Add(cityNum);
            var list = Settings.CityListSetting;
            if (list.Contains(cityNum))
            {
                list.Remove(cityNum);
                Settings.CityListSetting = list;
                //如果删除了默认城市，那么就将第一个添加进来的转变为默认城市
                if (Settings.DefaultCity == cityNum)
                {
                    // The new default is the first remaining city, or null when the list is now
                    // empty.
                    SettingsStorage.Set("DefaultCity", list.FirstOrDefault());
                }
            }
        }
        /// <summary>
        /// 删除我的城市
        /// </summary>
        /// <param name="eFunc">eFunc</param>
        public static void DeleteMyCity(Func<string, bool> eFunc)
        {
            // Only the first city matching the predicate is removed. Unlike the string overload,
            // the deletion is recorded only when a match exists.
            var list = Settings.CityListSetting;
            if (list.Count > 0)
            {
                var result = list.FirstOrDefault(eFunc);
                if (result == null) return;
                list.Remove(result);
                UserData.DeleteCityList.Add(result);
                Settings.CityListSetting = list;
                // As in the other overload, a deleted default city hands the default on.
                if (Settings.DefaultCity == result)
                    Settings.DefaultCity = list.FirstOrDefault();
            }
        }
        /// <summary>
        /// 获取我的城市列表
        /// </summary>
        /// <returns>List[string]</returns>
        public static List<string> GetMyCity()
        {
            return Weather.Mobile.Models.Settings.CityListSetting;
        }
        /// <summary>
        /// 获取默认城市
        /// </summary>
        /// <returns>string</returns>
        public static string GetMyDefaultCity()
        {
            // The first city in the list is returned here, not the stored DefaultCity setting.
            return GetMyCity().FirstOrDefault();
        }
        public static int? GetCityIndex(string cityNum)
        {
            var list = Weather.Mobile.Models.Settings.CityListSetting;
            // Select supplies each element's position. For [A,B], GetCityIndex("B") returns 1, and
            // a number not in the list returns null.
            var result = list.Select((c, count) => new
            {
                index = count++,
                cityNum = c,
            }).FirstOrDefault(c => c.cityNum == cityNum);
            return result != null ? result.index : (int?)null;
        }
        public static string GetCityName(string cityNum)
        {
            // An unknown number falls back to a new City, so the result is that object's AreaName
            // instead of an exception.
            var city = City.Cities.FirstOrDefault(c => c.Id == cityNum) ?? new City();
            return city.AreaName;
        }
        public static string GetCityNum(string cityName)
        {
            // If several cities share an area name, the first match's Id is returned.
            var city = Weather.Mobile.Models.City.Cities.FirstOrDefault(c => c.AreaName == cityName) ?? new City();
            return city.Id;
        }
    }
}
