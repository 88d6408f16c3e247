using System.Linq;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.MetaData;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Xunit;

namespace ViewModels.Tests
{
    /// <summary>
    /// Opening cities, the saved cities and the unit, as the main, my-cities, add-city and
    /// settings pages use the view models.
    /// </summary>
    public class CityTests : PhoneTest
    {
        [Fact]
        public void OpeningACityTheLicenceServerRefusesShowsTheNetworkUnavailable()
        {
            MetaDataViewModel.SetAppKey();
            Open(Beijing);
            Assert.Contains("[toast] 网络连接不可用", Shown);
            Assert.True(GlobalViewModel.Global.NoData);
            Assert.False(GlobalViewModel.Global.HasData);
            Assert.False(GlobalViewModel.Global.IsLoading);
            Assert.Empty(RequestContext.CityCollection);
            Assert.False(OnUi(() => RequestContext.Current.City.Update()));
        }

        [Fact]
        public void OpeningACachedCityFillsItsViewModelsAndKeepsThemWhenTheRefreshFails()
        {
            Cached(Beijing);
            var weather = Open(Beijing).WeatherDataObject;
            Assert.Same(RequestContext.CityCollection[Beijing], RequestContext.Current.City);
            Assert.Contains("[toast] 网络连接不可用", Shown);
            Assert.True(GlobalViewModel.Global.HasData);
            Assert.Equal("北京", weather.Live.CityName);
            Assert.Equal("24", weather.Live.Temperature);
            Assert.Equal("2014-07-01 14:00", weather.Live.ReleaseTime);
            Assert.Equal(6, weather.Live.Forecast.WeekForecasts.Count);
            Assert.Equal("星期三", weather.Live.Forecast.WeekForecasts[1].Week);
            Assert.Equal(10, weather.Index.IndexList.Count);
            Assert.Equal(7, weather.LiveChart.LiveTemperaturePoints.Count);
            Assert.Equal(new[] { 30, 29, 28, 27, 26 }, weather.ForecastChart.DaytimeTemperatures);
            Assert.Equal(new[] { "暴雨蓝色预警", "大风蓝色预警" }, weather.Warning.Warnings.Select(w => w.Name));
        }

        [Fact]
        public void ChangingTheUnitConvertsTheOpenCity()
        {
            Cached(Beijing);
            var weather = Open(Beijing).WeatherDataObject;
            var settings = new SettingsViewModel();

            settings.IsFahrenheitUnitSetting = true;
            Assert.False(settings.IsCelsiusUnitSetting);
            Assert.Equal("°F", GlobalViewModel.Global.TemperatureUnitText);
            Assert.Equal("75", weather.Live.Temperature);
            Assert.Equal("86", weather.Live.Forecast.WeekForecasts[0].DaytimeTemperature);
            Assert.Equal(86, weather.ForecastChart.DaytimeTemperatures[0]);

            // A radio pair unchecks the other box: that keeps the unit chosen.
            settings.IsCelsiusUnitSetting = false;
            Assert.Equal("75", weather.Live.Temperature);
            settings.IsCelsiusUnitSetting = true;
            Assert.Equal("24", weather.Live.Temperature);
            Assert.Equal(30, weather.ForecastChart.DaytimeTemperatures[0]);
        }

        [Fact]
        public void SavedCitiesAreAddedOrderedDefaultedAndDeleted()
        {
            var six = City.Cities.Take(6).Select(c => c.Id).ToList();
            six.ForEach(MyCityViewEntity.AddMyCity);
            Assert.Equal(six, MyCityViewEntity.GetMyCity());
            Assert.Equal(six[0], SettingsViewModel.DefaultCity);

            MyCityViewEntity.MoveMyCity(0, six[2]);
            SettingsViewModel.DefaultCity = six[2];
            Assert.Equal(new[] { six[2], six[0], six[1] }, MyCityViewEntity.GetMyCity().Take(3));
            MyCityViewEntity.DeleteMyCity(six[2]);
            Assert.Equal(six[0], SettingsViewModel.DefaultCity);
            Assert.Equal(5, MyCityViewEntity.GetMyCity().Count);
            Assert.Equal(new[] { six[2] }, UserData.DeleteCityList);

            Cached(Beijing);
            var cities = new MyCityViewModel().MyCities;
            Assert.Equal(MyCityViewEntity.GetMyCity(), cities.Select(c => c.Id));
            Assert.Equal(new[] { "30", "20" }, new[] { cities[0].DaytimeTemperature, cities[0].NightTemperature });
            Assert.Equal("-", cities[1].DaytimeTemperature);
        }

        [Fact]
        public void ThePickerGroupsEveryCityByItsPinyinAndSwitchesWarningsOnForTheFirstCity()
        {
            var picker = new AddCityViewModel();
            Assert.False(picker.HasCity);
            Assert.True(new SettingsViewModel().IsAutoWarningSetting);
            Assert.Equal("#ABCDEFGHIJKLMNOPQRSTUVWXYZ", string.Concat(picker.Cities.Select(g => g.Key)));
            Assert.Equal(City.Cities.Count, picker.Cities.Sum(g => g.Count));
            Assert.Contains(picker.Cities.Single(g => g.Key == "B"), c => c.Name == "北京");
            Assert.Null(CityItemViewEntity.GetFirstItemBySearch("zzz"));
            Assert.All(picker.Cities.Where(g => g.HasItems).Skip(1), g => Assert.All(g, c => Assert.Equal(g.Key, c.Pinyin.Substring(0, 1).ToUpper())));

            MyCityViewEntity.AddMyCity(Beijing);
            new SettingsViewModel().IsAutoWarningSetting = false;
            Assert.True(new AddCityViewModel().HasCity);
            Assert.False(new SettingsViewModel().IsAutoWarningSetting);
        }

        [Fact]
        public void WarningListsKeepTheDaysWarningsOfEverySavedCityAndListOneCity()
        {
            Cached(Beijing, Shanghai);
            MyCityViewEntity.AddMyCity(Beijing);
            MyCityViewEntity.AddMyCity(Shanghai);
            Open(Beijing);
            var model = new MyCityViewModel();
            model.SetMyCityWarningList();
            Assert.Equal(new[] { Beijing, Shanghai }, model.MyWarnings.Select(w => w.Id));
            Assert.All(model.MyWarnings, w => Assert.Equal("暴雨蓝色预警", w.Warnings.Single().Name));
            Assert.Equal("上海", MyCityViewEntity.GetCityName(model.MyWarnings[1].Id));

            Assert.True(OnUi(() => model.SetCityWarningList(Shanghai)));
            Assert.Equal(new[] { "暴雨蓝色预警", "大风蓝色预警" }, model.MyWarnings.Select(w => w.Warnings.Single().Name));
            Assert.All(model.MyWarnings, w => Assert.Equal("上海", w.AreaName));
        }
    }
}
