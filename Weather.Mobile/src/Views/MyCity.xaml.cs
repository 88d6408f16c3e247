/*
 * Lists the user's saved cities and handles the actions on each row's context menu. Every arrival
 * at the page builds a new MyCityViewModel in Set and binds it as DataContext. Each menu handler
 * gets the tapped row's MyCityViewEntity from the Border that owns the ContextMenu, then acts on
 * its Id: it deletes the city, pins or unpins a secondary tile keyed by the URI
 * /MainPage.xaml?city=Id, or makes the city the default. Tapping a row opens MainPage with the
 * same city query.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Navigation;
using Microsoft.Phone.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.Tile;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
using Weather.Mobile.ViewModels.ViewModel.Settings;

namespace Weather.Mobile.Views
{
    public partial class MyCity
    {
        /// <summary>
        /// Replaced by a new instance on every Set call.
        /// </summary>
        private MyCityViewModel _cityViewModel;

        public MyCity()
        {
            InitializeComponent();
        }

        #region 页面上下文
        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            UserData.EnterPage();
            // Set runs on every arrival, so changes made on other pages, such as an added city,
            // show up after navigating back.
            Set();
        }
        #endregion

        /// <summary>
        /// 展现我的城市
        /// </summary>
        private void Set()
        {
            GlobalViewModel.Global.StartLoading();
            _cityViewModel = new MyCityViewModel();
            foreach (var city in _cityViewModel.MyCities)
            {
                // Names longer than four characters are shortened for display by changing the
                // entities before they are bound. A seven-character name keeps its first four
                // characters plus "...", and a name of exactly four characters is left unchanged.
                city.AreaName = city.AreaName.Length > 4 ? city.AreaName.Substring(0, 4) + "..." : city.AreaName;
            }
            DataContext = _cityViewModel;
            GlobalViewModel.Global.EndLoading();
        }

        /// <summary>
        /// 删除某个城市
        /// </summary>
        private void DeleteMyCity(object sender, RoutedEventArgs e)
        {
            var myCity = MyCityViewEntity.GetMyCity();
            // Deletion is refused while only one saved city remains, so the saved list is never
            // emptied.
            if (myCity.Count == 1)
            {
                MessageBox.Show("您需要至少保留一个城市");
                return;
            }
            var menuItem = sender as MenuItem;
            // The sender is the MenuItem. Its parent ContextMenu is owned by the row's Border, and
            // that Border's DataContext is the row's entity.
            var item = ((Border)(((ContextMenu)menuItem.Parent).Owner)).DataContext as MyCityViewEntity;
            MyCityViewEntity.DeleteMyCity(item.Id);
            TileHelper.SetApplicationTile();
            ((MyCityViewModel)MyCityControl.DataContext).PropertyChange();
            // Removes any pinned tile for the city under the same URI that SetTile pins it with,
            // then drops the city's cached RequestContext.
            Tiles.TileHelper.DeleteSecondaryTile("/MainPage.xaml?city=" + item.Id);
            RequestContext.CityCollection.Remove(item.Id);
            // When the deleted city was the current one, the first Id in myCity becomes current,
            // the global city name is looked up from City.Cities, and its weather is reloaded
            // through Update.
            if (item.Id == RequestContext.Current.City.CityNum)
            {
                var firstCity = myCity.FirstOrDefault();
                if (!string.IsNullOrEmpty(firstCity))
                {
                    GlobalViewModel.Global.CityName = City.Cities.FirstOrDefault(c => c.Id == firstCity).AreaName;
                    RequestContext.Current.City.CityNum = firstCity;
                    RequestContext.Current.City.Update();
                }
            }
        }

        private void SetTile(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var item = ((Border)(((ContextMenu)menuItem.Parent).Owner)).DataContext as MyCityViewEntity;
            CityContext requestContent = RequestContext.CityCollection.ContainsKey(item.Id) ? RequestContext.CityCollection[item.Id] : new CityContext(item.Id);
            var weatherObj = requestContent.WeatherDataObject;
            string displayViewPath = @"/MainPage.xaml?city=" + item.Id;
            // Returns without pinning when the city's weather data has not been loaded, because
            // the tile content is built from that data.
            if (weatherObj == null || weatherObj.Weather == null || weatherObj.Weather.City == null)
            {
                return;
            }
            else
            {
                Weather.Mobile.Tiles.Models.Weather weather = TileHelper.MoblieModelsToTileModels(weatherObj);
                TileHelper.UpdateSingleDetialsTile(displayViewPath, item.Id, weatherObj.Weather.City.AreaCnName, weather);
            }

        }

        private void RemoveTile(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var item = ((Border)(((ContextMenu)menuItem.Parent).Owner)).DataContext as MyCityViewEntity;
            Weather.Mobile.Tiles.TileHelper.DeleteSecondaryTile("/MainPage.xaml?city=" + item.Id);
            Set();
        }

        /// <summary>
        /// 设置默认城市
        /// </summary>
        private void SetDefaultCity(object sender, RoutedEventArgs e)
        {
            var menuItem = sender as MenuItem;
            var item = ((Border)(((ContextMenu)menuItem.Parent).Owner)).DataContext as MyCityViewEntity;
            // Moves the city to index 0 of the saved order and stores it as the default city
            // before the application tile is refreshed.
            MyCityViewEntity.MoveMyCity(0, item.Id);
            SettingsViewModel.DefaultCity = item.Id;
            TileHelper.SetApplicationTile();
        }

        /// <summary>
        /// 转到添加城市页面
        /// </summary>
        private void AddCityClick(object sender, EventArgs e)
        {
            NavigationService.Navigate(new Uri(@"/Views/AddCity.xaml", UriKind.Relative));
        }

        /// <summary>
        /// 点击城市进入主页面
        /// </summary>
        private void MyCityControl_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var myCityControl = (ListBox)sender;
            if (myCityControl.SelectedIndex == -1)
            {
                return;
            }
            var id = (myCityControl.SelectedItem as MyCityViewEntity).Id;
            NavigationService.Navigate(new Uri(@"/MainPage.xaml?city=" + id, UriKind.Relative));
            // Clearing the selection lets the same city be tapped again. The SelectionChanged
            // event that this raises is ignored by the -1 check above.
            myCityControl.SelectedIndex = -1;
        }
    }
}
