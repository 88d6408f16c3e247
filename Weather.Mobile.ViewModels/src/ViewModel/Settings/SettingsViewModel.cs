/*
 * Bindable model for the settings page. Most properties read and write the shared Models.Settings
 * values directly and raise change notifications. A temperature-unit change also converts the
 * current city's temperatures, refreshes the global unit text and sets a flag in the application
 * state. The constructor builds the city picker for the lock screen. Its first entry is a
 * placeholder with an empty Id, followed by the user's cities in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Threading;
using Microsoft.Phone.Shell;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using System.Collections.ObjectModel;
namespace Weather.Mobile.ViewModels.ViewModel.Settings
{
    public class SettingsViewModel : ViewModelBase
    {
        /// <summary>
        /// Read by SaveSettings to choose which unit string to store.
        /// </summary>
        bool _isCelsiusUnit;
        public SettingsViewModel()
        {
            DisplayName = "Settings";

            var myCityNums = MyCityViewEntity.GetMyCity();
            // Only the user's cities, keyed by Id; a city number absent from City.Cities makes the
            // lookup below throw KeyNotFoundException.
            var allCities =
                City.Cities.Where(c => myCityNums.Contains(c.Id)).ToDictionary(c => c.Id, c => c);
            if (myCityNums != null && myCityNums.Count > 0)
            {
                var mycities = new List<MyCityViewEntity>();
                foreach (var num in myCityNums)
                {
                    var item = new global::Weather.Mobile.ViewModels.ViewEntity.MyCityViewEntity
                    {
                        Id = num,
                        AreaName = allCities[num].AreaName
                    };
                    mycities.Add(item);
                }
                // The placeholder's empty Id matches the empty-string convention of LockScreenCity
                // for "no custom city". Its label reflects IsCustomLockScreenCity at construction
                // time. With no cities saved, MyCities stays null.
                mycities.Insert(0, new MyCityViewEntity() { Id = "", AreaName = IsCustomLockScreenCity ? "取消定制" : "未定制" });
                MyCities = new ReadOnlyCollection<MyCityViewEntity>(mycities);
            }
        }

        /// <summary>
        /// 保存设置
        /// </summary>
        void SaveSettings()
        {
            // true stores "Celsius", false stores "Fahrenheit".
            global::Weather.Mobile.Models.Settings.TemperatureUnitSetting = _isCelsiusUnit ? "Celsius" : "Fahrenheit";
        }

        /// <summary>
        /// 摄氏度单位设置
        /// </summary>
        public bool IsCelsiusUnitSetting
        {
            get
            {
                // Exact string comparison: any other stored value makes both unit getters return
                // false.
                return global::Weather.Mobile.Models.Settings.TemperatureUnitSetting == "Celsius";
            }
            set
            {
                // Assigning false selects Fahrenheit. Both unit properties are raised because they
                // are two views of one stored string. The converted temperatures, the unit text
                // and the "TemperatureUnitIsChange" state flag are updated on every set, even if
                // the value is unchanged.
                global::Weather.Mobile.Models.Settings.TemperatureUnitSetting = value ? "Celsius" : "Fahrenheit";
                OnPropertyChanged("IsCelsiusUnitSetting");
                OnPropertyChanged("IsFahrenheitUnitSetting");
                RequestContext.Current.City.ConvertTemperature();
                GlobalViewModel.Global.TemperatureUnitTextChanged();
                PhoneApplicationService.Current.State["TemperatureUnitIsChange"] = "1";
            }
        }
        /// <summary>
        /// 华氏度
        /// </summary>
        public bool IsFahrenheitUnitSetting
        {
            get
            {
                return global::Weather.Mobile.Models.Settings.TemperatureUnitSetting == "Fahrenheit";
            }
            set
            {
                // Mirror of IsCelsiusUnitSetting: assigning false selects Celsius, and the same
                // follow-up steps run.
                global::Weather.Mobile.Models.Settings.TemperatureUnitSetting = value ? "Fahrenheit" : "Celsius";
                OnPropertyChanged("IsFahrenheitUnitSetting");
                OnPropertyChanged("IsCelsiusUnitSetting");
                RequestContext.Current.City.ConvertTemperature();
                GlobalViewModel.Global.TemperatureUnitTextChanged();
                PhoneApplicationService.Current.State["TemperatureUnitIsChange"] = "1";
            }
        }
        /// <summary>
        /// 是否自动通知预警
        /// </summary>
        public bool IsAutoWarningSetting
        {
            get
            {
                return global::Weather.Mobile.Models.Settings.OpenNoticeSetting;
            }
            set
            {
                global::Weather.Mobile.Models.Settings.OpenNoticeSetting = value;
                OnPropertyChanged("IsAutoWarningSetting");
            }
        }
        /// <summary>
        /// 是否打开gps定位获取位置
        /// </summary>
        public bool IsAutoLocateSetting
        {
            get
            {
                return global::Weather.Mobile.Models.Settings.OpenGPSLocateSetting;
            }
            set
            {
                global::Weather.Mobile.Models.Settings.OpenGPSLocateSetting = value;
                OnPropertyChanged("IsAutoLocateSetting");
            }
        }
        /// <summary>
        /// 自动更新间隔
        /// </summary>
        public int UpdateIntervalSetting
        {
            get
            {
                return global::Weather.Mobile.Models.Settings.UpdateIntervalSetting;
            }
            set
            {
                global::Weather.Mobile.Models.Settings.UpdateIntervalSetting = value;
                OnPropertyChanged("UpdateIntervalSetting");
            }
        }
        /// <summary>
        /// 是否开启天气定制锁屏
        /// </summary>
        public bool IsCustomLockScreenCity
        {
            get
            {
                // Only the empty string means "not customized"; a null value would read as
                // customized.
                return global::Weather.Mobile.Models.Settings.LockScreenCity != string.Empty;
            }
            set
            {
                // Only clearing is handled here; assigning true does nothing. A city is customized
                // by assigning a non-empty LockScreenCity.
                if (!value)
                {
                    global::Weather.Mobile.Models.Settings.LockScreenCity = string.Empty;
                    OnPropertyChanged("IsCustomLockScreenCity");
                }
            }
        }

        /// <summary>
        /// 新浪微博accesstoken
        /// </summary>
        public static string SinaWeiboAccessToken
        {
            // Static pass-throughs, so ShareViewModel can store the token after authorization
            // without an instance.
            get { return global::Weather.Mobile.Models.Settings.SinaWeiboAccessTokenSetting; }
            set { global::Weather.Mobile.Models.Settings.SinaWeiboAccessTokenSetting = value; }
        }

        /// <summary>
        /// An absolute point in time; callers compute it from the lifetime the server reports.
        /// </summary>
        public static DateTime SinaWeiboAccessTokenExpireTime
        {
            get { return global::Weather.Mobile.Models.Settings.SinaWeiboAccessTokenExpireTimeSetting; }
            set { global::Weather.Mobile.Models.Settings.SinaWeiboAccessTokenExpireTimeSetting = value; }
        }

        ReadOnlyCollection<MyCityViewEntity> _myCities;

        public ReadOnlyCollection<MyCityViewEntity> MyCities
        {
            get
            {
                return _myCities;
            }
            set
            {
                // The notification is raised on every assignment, even of the same collection.
                _myCities = value;
                OnPropertyChanged("MyCities");
            }
        }
        public string LockScreenCity
        {
            get
            {
                return global::Weather.Mobile.Models.Settings.LockScreenCity;
            }
            set
            {
                global::Weather.Mobile.Models.Settings.LockScreenCity = value;
                OnPropertyChanged("LockScreenCity");
            }
        }
        /// <summary>
        /// Static, so assignments raise no change notification.
        /// </summary>
        public static string DefaultCity
        {
            get
            {

                return global::Weather.Mobile.Models.Settings.DefaultCity;
            }
            set
            {
                global::Weather.Mobile.Models.Settings.DefaultCity = value;
            }
        }
    }
}
