/*
 * Holds one city's weather and media view models, refreshes them from the network and publishes
 * the results. Update and OnlyUpdateNews wrap the fetch in the global loading indicator, then pass
 * the outcome to OnDispatcherInvoke. On the UI thread, that method either shows a failure toast or
 * registers this instance in the static RequestContext.CityCollection through
 * UpdateCityCollection. The static factories look in that same dictionary first, so a city number
 * normally maps to one shared context. The global HasData and NoData flags follow whether live
 * temperature text is present.
 */
using System;
using System.Runtime.Serialization;
using System.Threading.Tasks;
using Coding4Fun.Phone.Controls;

namespace Weather.Mobile.ViewModels
{
    using System.Device.Location;
    using System.Windows;

    using Weather.Mobile.Core.ViewModel;

    using global::Weather.Mobile.ViewModels.ViewModel;
    using global::Weather.Mobile.ViewModels.ViewModel.Media;
    using global::Weather.Mobile.ViewModels.ViewModel.Weather;

    [DataContract]
    public class CityContext : ViewModelBase
    {
        #region Fields

        private string _cityNum;

        private WeatherViewModel _weatherViewModel;

        private WeatherMediaViewModel _weatherMediaViewModel;

        #endregion

        #region Public Constructors

        public CityContext(string cityNum)
        {
            this._cityNum = cityNum;

             // Both child view models start with the same city number as this context.
             this.WeatherDataObject = new WeatherViewModel() { CityNum = cityNum };

            this.WeatherMediaDataObject = new WeatherMediaViewModel() { CityNum = cityNum };
        }
        #endregion

        #region 更新新闻

        /// <summary>
        /// Refreshes only the media news page given by pageNum. An exception counts as failure, and
        /// success still registers this context in the city dictionary.
        /// </summary>
        public async Task<bool> OnlyUpdateNews(int pageNum)
        {
            GlobalViewModel.Global.StartLoading();

            bool mediaResult;

            try
            {
                this.WeatherMediaDataObject.CityNum = this.CityNum;

                mediaResult = await this.WeatherMediaDataObject.UpdateNews(pageNum);
            }
            catch (Exception)
            {
                mediaResult = false;
            }

            GlobalViewModel.Global.EndLoading();

            this.OnDispatcherInvoke(mediaResult);

            return mediaResult;
        }

        #endregion

        #region 更新

        /// <summary>
        /// Fetches weather first, then media, one after the other, and returns true only when both
        /// succeed.
        /// </summary>
        public async Task<bool> Update()
        {
            GlobalViewModel.Global.StartLoading();

            bool weatherResult, mediaResult;

            try
            {
                this.WeatherDataObject.CityNum = this.CityNum;

                this.WeatherMediaDataObject.CityNum = this.CityNum;

                weatherResult = await WeatherDataObject.UpdateWeather();

                mediaResult = await WeatherMediaDataObject.UpdateWeather();
            }
            catch (Exception)
            {
                // Any exception marks both results as failed, even if the weather fetch had
                // already finished.
                weatherResult = false;

                mediaResult = false;
            }

            bool result = weatherResult && mediaResult;

            // The flags depend on the live temperature text, not on the result, so data kept from
            // an earlier refresh still counts as present after a failed one.
            if (!string.IsNullOrEmpty(this.WeatherDataObject.Live.Temperature))
            {
                GlobalViewModel.Global.NoData = false;

                GlobalViewModel.Global.HasData = true;
            }
            else
            {
                GlobalViewModel.Global.HasData = false;

                GlobalViewModel.Global.NoData = true;
            }

            GlobalViewModel.Global.EndLoading();

            this.OnDispatcherInvoke(result);

            return result;
        }

        /// <summary>
        /// Both branches are posted to the UI dispatcher, so this can be called from a background
        /// continuation. A failure shows a toast and leaves the city dictionary unchanged.
        /// </summary>
        private void OnDispatcherInvoke(bool result)
        {
            if (!result)
            {
                Deployment.Current.Dispatcher.BeginInvoke(() =>
                    {
                        var toast = new ToastPrompt()
                                        {
                                          Title = "网络连接不可用", Height = 60    
                                        };
                        toast.Show();
                    });

                return;
            }

            Deployment.Current.Dispatcher.BeginInvoke(this.UpdateCityCollection);
        }

        /// <summary>
        /// An existing entry keeps its identity and only receives this instance's view models, so
        /// code holding that entry sees the new data. Otherwise this instance becomes the entry.
        /// </summary>
        public void UpdateCityCollection()
        {
            if (RequestContext.CityCollection.ContainsKey(this.CityNum))
            {
                RequestContext.CityCollection[this.CityNum].WeatherDataObject = this.WeatherDataObject;

                RequestContext.CityCollection[this.CityNum].WeatherMediaDataObject = this.WeatherMediaDataObject;
            }
            else
            {
                RequestContext.CityCollection[this.CityNum] = this;
            }
        }

        /// <summary>
        /// Converts the live temperature, then raises change notification on both charts so they
        /// redraw with the converted values.
        /// </summary>
        public void ConvertTemperature()
        {
            this.WeatherDataObject.Live.ConvertTemperature();

            this.WeatherDataObject.LiveChart.PropertyChange();

            this.WeatherDataObject.ForecastChart.PropertyChange();
        }

        #endregion

        #region 创建单例

        /// <summary>
        /// A cached context is returned at once and refreshed later on the UI thread. A new context
        /// starts Update without awaiting it, so it is returned before any data arrives and is
        /// added to the dictionary only when that update succeeds. Returns null if anything here
        /// throws before returning.
        /// </summary>
        public static CityContext CreateCityContext(string cityNum)
        {
            try
            {
                if (RequestContext.CityCollection.ContainsKey(cityNum))
                {
                    var city = RequestContext.CityCollection[cityNum];

                    // With no temperature the global flags are left as they were, unlike Update,
                    // which always sets them.
                    if (!string.IsNullOrEmpty(city.WeatherDataObject.Live.Temperature))
                    {
                        GlobalViewModel.Global.NoData = false;

                        GlobalViewModel.Global.HasData = true;
                    }

                    Deployment.Current.Dispatcher.BeginInvoke(() =>
                        {
                            city.Update();
                        });

                    return city;
                }

                var cityContext = new CityContext(cityNum);

                if (!string.IsNullOrEmpty(cityContext.WeatherDataObject.Live.Temperature))
                {
                    GlobalViewModel.Global.NoData = false;

                    GlobalViewModel.Global.HasData = true;
                }

                cityContext.Update();

                return cityContext;
            }
            catch (Exception)
            {
                return null;
            }
        }

        /// <summary>
        /// Returns the cached context, or a fresh unregistered one, without starting any refresh.
        /// Nothing is awaited despite the async signature.
        /// </summary>
        public static async Task<CityContext> CreateCityContextCache(string cityNum)
        {
            try
            {
                if (RequestContext.CityCollection.ContainsKey(cityNum))
                {
                    return RequestContext.CityCollection[cityNum];
                }

                return new CityContext(cityNum);
            }
            catch (Exception)
            {
                return null;
            }
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Setting this does not update the child view models. Update and OnlyUpdateNews copy it to
        /// them before fetching.
        /// </summary>
        [DataMember]
        public string CityNum
        {
            get
            {
                return this._cityNum;
            }

            set
            {
                this._cityNum = value;

                this.OnPropertyChanged("CityNum");
            }
        }

        /// <summary>
        /// 天气数据
        /// </summary>
        [DataMember]
        public WeatherViewModel WeatherDataObject
        {
            get
            {
                return this._weatherViewModel;
            }

            set
            {
                this._weatherViewModel = value;

                this.OnPropertyChanged("WeatherDataObject");
            }
        }

        /// <summary>
        /// 媒体数据
        /// </summary>
        [DataMember]
        public WeatherMediaViewModel WeatherMediaDataObject
        {
            get
            {
                return this._weatherMediaViewModel;
            }

            set
            {
                this._weatherMediaViewModel = value;

                this.OnPropertyChanged("WeatherMediaDataObject");
            }
        }
        #endregion
    }
}
