/*
 * Hosts the pivot of weather pages for one city and routes the application bar commands. On its
 * first navigation, a page instance picks the city from the query string or the first saved city.
 * It then makes that city the current request city and binds every pivot view to the city's
 * weather and media data objects. Later navigations only apply the requested pivot index. Each
 * pivot change swaps in the bar for that page, and every arrival empties the back stack, so this
 * page is always the bottom of navigation.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Microsoft.Phone.Shell;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Weather;
using Windows.System;
using Windows.Phone.Speech.Synthesis;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.Core.Helpers;
using Weather.Mobile.Tiles.Models;
using Weather.Mobile.Tile;
using Weather.Mobile.ViewModels.ViewModel.Share;


namespace Weather.Mobile
{
    public partial class MainPage : PhoneApplicationPage
    {
        /// <summary>
        /// Id of the city shown by this page instance; it is also appended to the list of browsed
        /// city ids.
        /// </summary>
        string _cityNum;
        /// <summary>
        /// True only between construction and the first OnNavigatedTo, so city selection and data
        /// binding happen once per instance and not again when returning from other pages.
        /// </summary>
        private bool _isNewPageInstance = false;
        /// <summary>
        /// One synthesizer is reused for every spoken report.
        /// </summary>
        private readonly SpeechSynthesizer _synthesizer;

        public MainPage()
        {
            InitializeComponent();
            _isNewPageInstance = true;
            _synthesizer = new SpeechSynthesizer();
        }
        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            UserData.EnterPage();
            // An index query value such as index=2 opens the trend page directly. A value of 0, or
            // no value at all, leaves the pivot on its default first page.
            int index = NavigationContext.QueryString.ContainsKey("index") ? int.Parse(NavigationContext.QueryString["index"]) : 0;
            if (index > 0)
            {
                pivot.SelectedIndex = index;
            }

            if (_isNewPageInstance)
            {
                // A city query value, as put into pinned tile links, wins over the saved city
                // list.
                _cityNum = NavigationContext.QueryString.ContainsKey("city") ? NavigationContext.QueryString["city"] : 
                    MyCityViewEntity.GetMyCity().FirstOrDefault();
                UserData.BrowseCityIds = EnumerableHelper.Add(UserData.BrowseCityIds, _cityNum).ToList();
                var city = City.Cities.FirstOrDefault(c => c.Id == _cityNum);

                GlobalViewModel.Global.SetCityName(city.AreaName);
                // The current city must be set before the bindings below, since they all read
                // RequestContext.Current.City.
                RequestContext.SetCurrentCity(_cityNum);

                Live.DataContext = RequestContext.Current.City.WeatherDataObject;
                Indexes.DataContext = RequestContext.Current.City.WeatherDataObject;

                // The trend view itself gets no data context; each of its five charts is bound to
                // the weather data object directly.
                trendCart.LiveChartTemperature.DataContext = RequestContext.Current.City.WeatherDataObject;
                trendCart.LiveChartHumidity.DataContext = RequestContext.Current.City.WeatherDataObject;
                trendCart.LiveChartWind.DataContext = RequestContext.Current.City.WeatherDataObject;
                trendCart.LiveChartPrecipitation.DataContext = RequestContext.Current.City.WeatherDataObject;
                trendCart.ForecastChartTemperature.DataContext = RequestContext.Current.City.WeatherDataObject;

                // The cloud, radar and news pages read the separate media data object rather than
                // the weather data.
                CloudPart.DataContext = RequestContext.Current.City.WeatherMediaDataObject;
                RadarsPart.DataContext = RequestContext.Current.City.WeatherMediaDataObject;
                Newses.DataContext = RequestContext.Current.City.WeatherMediaDataObject;
            }
            _isNewPageInstance = false;

            var rootFrame = Application.Current.RootVisual as PhoneApplicationFrame;
            // The count is taken once before removing, because each RemoveBackEntry shrinks the
            // stack. With 3 entries, the loop runs i = 0, 1, 2 and removes all three.
            var backStackCount = rootFrame.BackStack.Count();
            for (int i = 0; i <= backStackCount - 1; ++i)
                rootFrame.RemoveBackEntry();


        }
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }

        /// <summary>
        /// Installs the application bar for pivot page index and sets its visibility. The pages are
        /// 0 live and 1 indexes, while 2 to 5 (trend, cloud, radar and news) share the refresh-only
        /// bar. Indexes outside 0 to 5 leave the current bar unchanged.
        /// </summary>
        void SetAppBarVisible(int index, bool vis = false)
        {
            switch (index)
            {
                // 当前实况
                case 0:
                    ApplicationBar = (ApplicationBar)Resources["LiveBar"];
                    ApplicationBar.IsVisible = vis;
                    break;
                case 1:
                    ApplicationBar = (ApplicationBar)Resources["IndexBar"];
                    ApplicationBar.IsVisible = vis;
                    break;
                case 2:
                case 3:
                case 4:
                case 5:
                    ApplicationBar = (ApplicationBar)Resources["ReFreshBar"];
                    ApplicationBar.IsVisible = vis;
                    break;
                default:
                    break;
            }
        }

        //页面切换
        void PivotSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The bar is always shown for the newly selected page, so it follows the visible page.
            int index = ((Pivot)sender).SelectedIndex;

            // 开始获取
            SetAppBarVisible(index, true);
        }

        // 事件处理器，用于添加城市
        void AddCityClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/AddCity.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        void CityListClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/MyCity.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        void SettingsClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/Setting.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        void FeedbackClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/Feedback.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        void AboutClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/About.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        void EarlyWarningClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/EarlyWarningList.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        /// <summary>
        /// 更新天气
        /// </summary>
        void RefreshWeatherClick(object sender, EventArgs e)
        {
            // Queued on the dispatcher so the whole sequence, including the code after the await,
            // works on the UI thread.
            Dispatcher.BeginInvoke(async () =>
            {
                await RequestContext.Current.City.Update();
                // Views are reset only once the update has completed. The index list returns to
                // its first button and item, but only when it has items, since Items[0] needs at
                // least one.
                if (Indexes.allIndexList.Items.Count > 0)
                {
                    Indexes.SetButtonStyle(0);
                    Indexes.allIndexList.ScrollIntoView(Indexes.allIndexList.Items[0]);
                }
                //更新图表
                trendCart.LiveChartTemperature.PropertyChange();
                // Each chart and both image pages are asked to refresh through their own
                // PropertyChange call after the data update.
                trendCart.ForecastChartTemperature.PropertyChange();
                trendCart.LiveChartWind.PropertyChange();
                trendCart.LiveChartPrecipitation.PropertyChange();
                trendCart.LiveChartHumidity.PropertyChange();
                //更新视频
                CloudPart.PropertyChange();
                RadarsPart.PropertyChange();
                // The chart and news lists scroll back to the top, again only when they hold
                // items.
                if (trendCart.lbChart.Items.Count > 0)
                {
                    trendCart.lbChart.ScrollIntoView(trendCart.lbChart.Items[0]);
                }
                if (Newses.lbNews.Items.Count > 0)
                {
                    Newses.lbNews.ScrollIntoView(Newses.lbNews.Items[0]);
                }
            });
        }

        void AddIndexClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/CustomIndexes.xaml", UriKind.Relative);

            frame.Navigate(uri);
        }

        /// <summary>
        /// 主页磁贴
        /// </summary>
        async void TileMainClick(object sender, EventArgs e)
        {
            var weather = RequestContext.Current.City.WeatherDataObject;

            // The tile link carries the city id, so tapping the tile reopens this page on that
            // city through the city query value in OnNavigatedTo.
            var url = "/MainPage.xaml?city=" + RequestContext.Current.City.CityNum;
            // Nothing is pinned unless the weather, its Weather part and its City are all present.
            if (weather != null && weather.Weather != null && weather.Weather.City != null)
            {
                // The mobile weather models are converted to tile models before the tile is
                // written.
                var weatherTile = Weather.Mobile.Tile.TileHelper.MoblieModelsToTileModels(weather);
                TileHelper.UpdateSingleDetialsTile(url, RequestContext.Current.City.CityNum, weather.Weather.City.AreaCnName, weatherTile);
            }

        }

        /// <summary>
        /// 长截图
        /// </summary>
        void ShareClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/Share.xaml", UriKind.Relative);
            // The screenshot is saved before navigating, so it captures this page rather than the
            // share page.
            ShareViewModel.SaveScreenshot(this);
            
            frame.Navigate(uri);
        }


        /// <summary>
        /// 日历
        /// </summary>
        void CalendarClick(object sender, EventArgs e)
        {
            PhoneApplicationFrame frame = Application.Current.RootVisual as PhoneApplicationFrame;
            var uri = new Uri("/Views/Calendar.xaml", UriKind.Relative);
            frame.Navigate(uri);
        }

        async void ApplicationBarMenuItem_Click(object sender, EventArgs e)
        {
            // The application tile is set first, and then the lock screen settings page is
            // launched through the ms-settings-lock: URI.
            TileHelper.SetApplicationTile();
            await Launcher.LaunchUriAsync(new Uri("ms-settings-lock:"));
        }



        /// <summary>
        /// 语音播报
        /// </summary>
        async void SpeechClick(object sender, EventArgs e)
        {
            var live = RequestContext.Current.City.WeatherDataObject.Live;

            // Nothing is spoken when there is no live temperature.
            if (!string.IsNullOrEmpty(live.Temperature))
            {
                var cityName = live.CityName;
                //实况温度
                var tem = live.Temperature + GlobalViewModel.Global.TemperatureUnitText;
                //天气
                var wea = GlobalViewModel.ToWeatherPhenomena(live.WeatherPhenomenaNumber);
                //湿度
                var hum = live.Humiditiy;
                //实况风向
                var wdc = GlobalViewModel.ToWindDirection(live.WindDirection);
                //实况风力
                var wp = live.WindPower;

                // For a humidity of 60 and a wind power of 3, the text contains 湿度60% and ends
                // with the wind direction name followed by 3级. The doubled commas separate the
                // spoken parts.
                await _synthesizer.SpeakTextAsync(string.Format("中国天气通,为您播报,,{0},,{1},,{2},,湿度{3}%,,{4}{5}级", cityName, tem, wea, hum, wdc, wp));
            }


           
        }
    }
}
