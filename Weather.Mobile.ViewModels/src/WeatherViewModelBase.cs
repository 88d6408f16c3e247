/*
 * Base for view models that hold one city's weather. CityNum identifies the city and also names
 * the storage folder. IsLoading is a bindable busy flag that StartLoading and EndLoading set.
 * UpdateWeather delegates the actual refresh to the subclass's PropertyChange.
 * SaveToIsolatedStorage serializes the whole object to JSON and records when it was saved.
 */
using System;
using System.Threading.Tasks;
using System.Runtime.Serialization;
using Weather.Mobile.Core.LocalStorage;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.ViewModel;

namespace Weather.Mobile.ViewModels
{
    /*
    * 将WeatherViewModelBase数据存储到本地，规则：
    *   文件夹名:cityNum
    *   文件名:类名.txt 
    */
    [DataContract]
    abstract public class WeatherViewModelBase : ViewModelBase, IWeatherViewModel
    {
        private string _cityNum;
        //城市编号
        [DataMember]
        public string CityNum
        {
            get { return _cityNum; }
            set
            {
                // Notification is raised only for a real change.
                if (_cityNum != value)
                {
                    _cityNum = value;
                    OnPropertyChanged("CityNum");
                }
            }
        }

        private bool _isLoading;
        public bool IsLoading
        {
            get { return _isLoading; }
            set
            {
                _isLoading = value;
                OnPropertyChanged("IsLoading");
            }
        }

        protected WeatherViewModelBase()
        {
        }

        /// <summary>
        /// 获得天气数据
        /// </summary>
        /// <returns>返回值：任务</returns>
        public async Task<bool> UpdateWeather()
        {
            // The result is whatever the subclass's PropertyChange reports.
            return await PropertyChange();
        }

        public void EndLoading()
        {
            IsLoading = false;
        }
        public void StartLoading()
        {
            IsLoading = true;
        }
        /// <summary>
        /// 重写属性修改方法
        /// </summary>
        /// <returns>任务</returns>
        public abstract Task<bool> PropertyChange();

        /// <summary>
        /// 将WeatherViewModelBase数据存储到本地，规则：
        /// 文件夹名:cityNum
        /// 文件名:类名.txt 
        /// </summary>
        public async void SaveToIsolatedStorage()
        {
            // Because the method is async void, this exception is not thrown to the caller but
            // raised on the synchronization context.
            if (string.IsNullOrEmpty(CityNum))throw new Exception("CityNum is null or empty");
            var weatherJson = await JsonSerializationHelper.Serialize(this); //序列化对象为json字符串 
            Weather.Mobile.Core.LocalStorage.FileStorage.Save(CityNum, string.Format("{0}.txt", GetType().Name), weatherJson);
            // The key combines city number and type name: city "123" and type X give
            // "123_X_LastSaveTime".
            SettingsStorage.Set(string.Format("{0}_{1}_LastSaveTime", CityNum, GetType().Name), DateTime.Now); // 保存最后保存时间
        }
    }
}
