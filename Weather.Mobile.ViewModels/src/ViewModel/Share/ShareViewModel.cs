/*
 * Builds and sends a share to Sina Weibo. ShowSharePage formats a five-day forecast for the
 * current city into _message, then queues ShowShareWindow on the UI dispatcher. That window sends
 * the message with the stored access token and the picture file written by SaveScreenshot under
 * the same name. VerifyBack handles the authorization result, storing the token and its expiry
 * before opening the share page. ShareCompleted reports the outcome on the UI thread and records a
 * successful share in UserData.Share. MyCities offers the user's cities in list order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Threading;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using WeiboSdk;
using System.Windows;
using Environment = System.Environment;
using Microsoft.Phone.Controls;
using System.Collections.ObjectModel;
using Weather.Mobile.ViewModels.ViewModel.Settings;
namespace Weather.Mobile.ViewModels.ViewModel.Share
{
    public class ShareViewModel : ViewModelBase
    {
        /// <summary>
        /// Shared by SaveScreenshot, which writes the image, and ShowShareWindow, which attaches
        /// it.
        /// </summary>
        public const string ShareScreenFileName = "screen.jpg";
        string _message;
        public ShareViewModel()
        {
            // MyCities is filled as soon as the model is created.
            PropertyChange();
        }
        /// <summary>
        /// 加载属性
        /// </summary>
        public void PropertyChange()
        {
            // Same lookup as in SettingsViewModel but without a placeholder entry; with no cities
            // saved, MyCities keeps its previous value.
            var myCityNums = MyCityViewEntity.GetMyCity();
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
                MyCities = new ReadOnlyCollection<MyCityViewEntity>(mycities);
            }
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
                _myCities = value;
                OnPropertyChanged("MyCities");
            }
        }

        /// <summary>
        /// 保存图片
        /// </summary>
        /// <param name="page">page</param>
        public static void SaveScreenshot(PhoneApplicationPage page)
        {
            // BeginInvoke returns at once, so the image file may not exist yet when this method
            // returns.
            Deployment.Current.Dispatcher.BeginInvoke(() =>
            { BitmapHelper.GenreateCurrentPageImage(page, ShareScreenFileName); });

        }

        /// <summary>
        /// 获得当前城市前days天的天气文字形式
        /// </summary>
        /// <param name="city">city</param>
        /// <param name="day">Day</param>
        /// <returns>string</returns>
        public static async Task<string> GetForecastTextMessage(string city, int day)
        {
            {
                // The city key must exist in CityCollection, and day must not exceed the number of
                // forecasts, since forecasts[i] is indexed directly.
                var current = RequestContext.CityCollection[city].WeatherDataObject;
                var forecasts = current.Weather.Forecasts;
                // The message starts with the city's Chinese name and the local time in "MM/dd
                // HH:mm" form.
                var text = string.Format("{0},{1},", current.Weather.City.AreaCnName, DateTime.Now.ToString("MM/dd HH:mm"));
                var today = DateTime.Today;
                for (var i = 0; i < day; i++)
                {
                    // Day and night phenomenon numbers are merged into one number before being
                    // turned into text.
                    var phenomenonNumber = GlobalViewModel.MatchWeatherPhenomenon("", forecasts[i].DaytimeWeatherPhenomenonNumber,
                                                                     forecasts[i].NightWeatherPhenomenonNumber);
                    var weather = GlobalViewModel.ToWeatherPhenomena(phenomenonNumber);
                    // Each day is written as weekday, weather, then day/night temperatures, each
                    // followed by the unit text: a day temperature of 25, a night temperature of
                    // 18 and unit text U give "25U/18U;".
                    text += string.Format("{0},{1},{2}{4}/{3}{4};", ConvertChineseWeek(today.AddDays(i)), weather, forecasts[i].DaytimeTemperature, forecasts[i].NightTemperature, global::Weather.Mobile.Models.Settings.TemperatureUnitText);
                }
                text += "(@中国天气通)";
                // Nothing is awaited, so the returned task is already complete.
                return text;
            }
        }
        /// <summary>
        /// 转换星期
        /// </summary>
        /// <param name="curDay">curDay</param>
        /// <returns>string</returns>
        static string ConvertChineseWeek(DateTime curDay)
        {
            var result = "";
            // DayOfWeek.ToString yields the English enum name whatever the culture, and all seven
            // values are covered, so the result is never empty.
            switch (curDay.DayOfWeek.ToString())
            {
                case "Monday":
                    result = "星期一";
                    break;
                case "Tuesday":
                    result = "星期二";
                    break;
                case "Wednesday":
                    result = "星期三";
                    break;
                case "Thursday":
                    result = "星期四";
                    break;
                case "Friday":
                    result = "星期五";
                    break;
                case "Saturday":
                    result = "星期六";
                    break;
                case "Sunday":
                    result = "星期日";
                    break;
            }
            return result;
        }
        /// <summary>
        /// 显示分享页面
        /// </summary>
        public async void ShowSharePage()
        {
            // The method is async void, so callers cannot await it or catch its exceptions.
            var cityNum = RequestContext.Current.City.CityNum;
            // The message is kept in _message for ShowShareWindow and for the record added after
            // a successful share.
            _message = await GetForecastTextMessage(cityNum, 5);
            // The share window is opened through the UI dispatcher after the message is ready.
            Deployment.Current.Dispatcher.BeginInvoke(ShowShareWindow);
        }
        /// <summary>
        /// 分享到 sina weibo
        /// </summary>
        /// <param name="isSucess">是否成功</param>
        /// <param name="errCode">错误码</param>
        /// <param name="response">反回值</param>
        private void VerifyBack(bool isSucess, SdkAuthError errCode, SdkAuth2Res response)
        {
            // On success the expiry is now plus expriesIn seconds: "3600" gives one hour from now;
            // a non-numeric value makes int.Parse throw. The share page opens even when response
            // is null, using the token already stored. Error codes other than the two below show
            // nothing.
            if (errCode.errCode == SdkErrCode.Success)
            {
                if (response != null)
                {
                    SettingsViewModel.SinaWeiboAccessToken = response.accesssToken;
                    SettingsViewModel.SinaWeiboAccessTokenExpireTime = DateTime.Now.AddSeconds(int.Parse(response.expriesIn));
                }
                ShowSharePage();
            }
            else if (errCode.errCode == SdkErrCode.CONNECT_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("检查网络");
                });
            }
            else if (errCode.errCode == SdkErrCode.SERVER_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("服务器返回错误，错误代码:" + errCode.specificCode);
                });
            }
        }
        /// <summary>
        /// 显示分享页面
        /// </summary>
        void ShowShareWindow()
        {
            // _message must already be set; ShowSharePage assigns it before queuing this method.
            var share = new SdkShare
            {
                AccessToken = SettingsViewModel.SinaWeiboAccessToken,
                PicturePath = ShareScreenFileName,
                Message = _message
            };
            // A new SdkShare and a new subscription are created on each call.
            share.Completed += ShareCompleted;
            share.Show();
        }
        /// <summary>
        /// 分享之后调用
        /// </summary>
        /// <param name="sender">sender</param>
        /// <param name="e">e</param>
        void ShareCompleted(object sender, SendCompletedEventArgs e)
        {
            // Success is checked first, then the two known error codes; any other failure gets the
            // generic message.
            if (e.IsSendSuccess)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("发送成功");
                    // The record is added inside the UI callback and reads _message at that
                    // moment.
                    UserData.Share.Add(new VeldaNia.SharedInfo() { Channel = "weibo", Content = _message });
                });
            }
            else if (e.ErrorCode == SdkErrCode.CONNECT_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("检查网络");
                });
            }
            else if (e.ErrorCode == SdkErrCode.SERVER_ERROR)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    // The error code is shown as its numeric enum value.
                    MessageBox.Show("服务器返回错误，错误代码:" + (int)e.ErrorCode);
                });
            }
            else
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                {
                    MessageBox.Show("发送失败");
                });
            }
        }
    }
}
