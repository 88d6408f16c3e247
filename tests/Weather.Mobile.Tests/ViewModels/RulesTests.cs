using System.Collections.Generic;
using System.Linq;
using Microsoft.Phone.Shell;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel;
using Weather.Mobile.ViewModels.ViewModel.Chart;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using Xunit;

namespace ViewModels.Tests
{
    /// <summary>
    /// The rules and branches the jobs rest on: code texts and pictures, settings switches, chart
    /// axes, the evening forecast chart, pinned cities and the last saved city.
    /// </summary>
    public class RulesTests : PhoneTest
    {
        [Fact]
        public void WeatherCodesLoseOnlyALeadingZeroAndPickTheLiveThenTheDayOrNightCode()
        {
            Assert.Equal("../Assets/Day/day7.png", GlobalViewModel.ToDayWeatherPhenomenaImage("07"));
            Assert.Equal("../Assets/Day/day301.png", GlobalViewModel.ToDayWeatherPhenomenaImage("301"));
            Assert.Equal("../Assets/NightSmall/night10.png", GlobalViewModel.ToNightWeatherPhenomenaImageSmall("10"));
            Assert.Equal("08", GlobalViewModel.MatchWeatherPhenomenon("08", "01", "01"));
            Assert.Equal("01", GlobalViewModel.MatchWeatherPhenomenon("", "01", "01"));
            Assert.Equal("00", GlobalViewModel.MatchWeatherPhenomenon("", "", "x"));
            Assert.Equal("晴", GlobalViewModel.ToWeatherPhenomena("00"));
            Assert.Equal("东南风", GlobalViewModel.ToWindDirection("3"));
            Assert.Equal("../Assets/WindDirection/1/es.png", GlobalViewModel.ToWindDirectionImage("3"));
            Assert.Equal(3, GlobalViewModel.ToUpdateInterval(key: 2));
            Assert.Equal(3, GlobalViewModel.ToUpdateInterval(value: 8));
        }

        [Fact]
        public void SwitchesStoreTheValueGivenEvenWhenItIsUnchanged()
        {
            var settings = new SettingsViewModel();
            settings.IsAutoLocateSetting = true;
            settings.IsAutoLocateSetting = true;
            settings.IsAutoWarningSetting = false;
            Assert.True(Settings.OpenGPSLocateSetting);
            Assert.False(Settings.OpenNoticeSetting);
            settings.LockScreenCity = Beijing;
            settings.IsCustomLockScreenCity = false;
            Assert.Equal("", settings.LockScreenCity);
        }

        [Fact]
        public void AxesOfFlatAndFractionalSeries()
        {
            int max;
            Assert.Equal(1, ChartHelper.GetYInterval(new List<int> { 3, 3 }, 4, out max));
            Assert.Equal(new[] { 7, 6, 5, 4, 3 }, ChartHelper.GetY(null, 4, 1, max));
            double top;
            var step = ChartHelper.GetYInterval_d(new List<double> { 0, 0.3, 1.2 }, 4, out top);
            Assert.Equal(new[] { "1.2", "0.9", "0.6", "0.3", "0" }, ChartHelper.GetY_d(null, 4, step, top));
        }

        [Fact]
        public void AnEveningForecastHasNoDayPointForToday()
        {
            Cached(Beijing);
            var weather = Open(Beijing).WeatherDataObject;
            weather.Weather.Forecasts[0]._daytimeTemperature = "";
            weather.ForecastChart = new ForecastChartViewModel(weather.Weather.Forecasts, "2014-07-01");
            Assert.False(weather.ForecastChart.IsDay);
            var detail = weather.ForecastChart.GetDetailViewModel(weather.Weather.Forecasts);
            Assert.Equal(29, detail.DaytimeTemperatures[0]);
            Assert.Equal(6, detail.DaytimeTemperaturePoints.Count);
            Assert.Equal(130, detail.DaytimeTemperaturePoints[0].X);
        }

        [Fact]
        public void PinnedCitiesAreMarkedAndTheLastDeletedCityLeavesNoDefault()
        {
            MyCityViewEntity.AddMyCity(Beijing);
            MyCityViewEntity.AddMyCity(Shanghai);
            ShellTile.Create(new System.Uri("/MainPage.xaml?city=" + Shanghai, System.UriKind.Relative), new StandardTileData());
            Assert.Equal(new[] { false, true }, new MyCityViewModel().MyCities.Select(c => c.IsTiling));
            MyCityViewEntity.DeleteMyCity(Beijing);
            Assert.Equal(Shanghai, SettingsViewModel.DefaultCity);
            MyCityViewEntity.DeleteMyCity(Shanghai);
            Assert.Empty(MyCityViewEntity.GetMyCity());
            Assert.Null(SettingsViewModel.DefaultCity);

            // A city kept while no default is set is deleted all the same.
            Settings.CityListSetting = new List<string> { Beijing };
            MyCityViewEntity.DeleteMyCity(Beijing);
            Assert.Empty(MyCityViewEntity.GetMyCity());
        }
    }
}
