/*
 * Builds the list of saved cities with today's forecast, and the warning lists for those cities or
 * for one chosen city. The constructor starts PropertyChange, which reads the saved city numbers
 * and loads each city's cached weather in turn. It then fills MyCities once all of them have
 * loaded. SetMyCityWarningList reads only the warnings already held in MyCities, so it relies on
 * PropertyChange having finished. SetCityWarningList makes the chosen city current before listing
 * its warnings, and both warning methods replace MyWarnings as a whole.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Weather.Mobile.Core;
using Weather.Mobile.Core.ViewModel;
using Microsoft.Phone.Shell;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
using Weather.Mobile.ViewModels.ViewEntity;

using Weather.Mobile.ViewModels.ViewModel.Weather;

namespace Weather.Mobile.ViewModels.ViewModel.MyCity
{
    public class MyCityViewModel : ViewModelBase
    {
        private ObservableCollection<MyCityViewEntity> _myCities;
        /// <summary>
        /// Stays null until one of the warning methods assigns MyWarnings.
        /// </summary>
        private ObservableCollection<MyCityViewEntity> _myWarnings;

        public MyCityViewModel()
        {
            // PropertyChange is async void, so the constructor returns at its first await with
            // MyCities already set to an empty collection, and a failure later in the load is not
            // passed back here.
            PropertyChange();
        }

        /// <summary>
        /// 获取我的城市列表
        /// </summary>
        public async void PropertyChange()
        {
            // The collection is replaced before any await, so a view bound to MyCities sees an
            // empty list at once and it fills only after every city has been loaded. This run
            // fills its own collection, so a run started later is not added to.
            var myCities = MyCities = new ObservableCollection<MyCityViewEntity>();

            var cityNums = MyCityViewEntity.GetMyCity();//读取Setting存储数据

            // With no saved cities, MyCities stays the empty collection set above.
            if (cityNums != null && cityNums.Count > 0)
            {
                // Collects the links of pinned Start tiles that open MainPage for a city number,
                // once before the loop rather than for each city.
                var tiles = ShellTile.ActiveTiles.Where(c => System.Text.RegularExpressions.Regex.IsMatch(c.NavigationUri.OriginalString, @"/MainPage\.xaml\?city=(?<citynum>\d+)")).Select(c => c.NavigationUri.OriginalString).ToList();
                var entries = new List<MyCityViewEntity>();

                foreach (var num in cityNums)
                {
                    // The link must end in this city number, so a tile for a longer number that
                    // begins with num (for example "city=1012" when num is "101") does not count.
                    bool isTiling = tiles.Any(c => c.EndsWith("city=" + num));

                    // Each city is awaited before the next one starts, so entries keep the saved
                    // order.
                    CityContext context = await CityContext.CreateCityContextCache(num);
                    context.WeatherDataObject.Live.ConvertTemperature();
                    WeatherViewModel weatherModel = context.WeatherDataObject;

                    if (weatherModel.Weather != null)
                    {
                        // Forecasts[0] supplies today's day and night temperatures, and Distinct
                        // drops repeated warnings for the city.
                        MyCityViewEntity data = new MyCityViewEntity()
                        {
                            Id = num,
                            AreaName = weatherModel.Weather.City.AreaCnName,
                            DaytimeTemperature = weatherModel.Weather.Forecasts[0].DaytimeTemperature,
                            NightTemperature = weatherModel.Weather.Forecasts[0].NightTemperature,
                            WeatherPhenomenaNumber = weatherModel.Live.WeatherPhenomenaNumber,
                            WindDirection = weatherModel.Live.WindDirection,
                            WindPower = weatherModel.Live.WindPower,
                            IsTiling = isTiling,
                            Warnings = weatherModel.Warning.Warnings.Distinct().ToList()
                        };
                        entries.Add(data);
                    }
                    else
                    {
                        // Without weather data, the name comes from the static city table and is
                        // cut to four characters plus "...". A six-character name therefore shows
                        // its first four characters followed by "...", while a four-character name
                        // is kept whole.
                        string areaName = City.Cities.FirstOrDefault(c2 => c2.Id == num).AreaName;
                        MyCityViewEntity data = new MyCityViewEntity()
                        {
                            Id = num,
                            AreaName = (areaName.Length > 4 ? areaName.Substring(0, 4) + "..." : areaName),
                            DaytimeTemperature = "-",
                            NightTemperature = "-",
                            WeatherPhenomenaNumber = "",
                            WindDirection = "",
                            WindPower = "",
                            IsTiling = isTiling,
                            Warnings = new List<WarningViewEntity>()
                        };

                        entries.Add(data);
                    }
                }

                // Entries are added only after every city has loaded, so a bound list shows all
                // cities together.
                foreach (MyCityViewEntity entry in entries)
                {
                    myCities.Add(entry);
                }
            }
        }



        /// <summary>
        /// 获取城市预警信息
        /// </summary>
        public void SetMyCityWarningList()
        {
            List<MyCityViewEntity> warningList = new List<MyCityViewEntity>();

            foreach (var item in MyCities)
            {
                foreach (var wItem in item.Warnings)
                {
                    // Keeps a warning released less than one day before the current city's live
                    // report. For example, a warning at 08:00 stays for a report at 07:00 the next
                    // day but is dropped for a report at 09:00.
                    if (DateTime.Parse(wItem.ReleaseTime).AddDays(1) > DateTime.Parse(RequestContext.Current.City.WeatherDataObject.Live.ReleaseTime))
                    {
                        // Each warning gets its own entry, so a city with two warnings appears
                        // twice.
                        var result = new MyCityViewEntity()
                            {
                                Id = item.Id,
                                AreaName = item.AreaName,
                                Warnings = new List<WarningViewEntity>() { wItem }
                            };
                        warningList.Add(result);
                    }
                }
            }
            // The list is assigned once at the end, so bound views get a single change notice.
            MyWarnings = new ObservableCollection<MyCityViewEntity>(warningList);
        }

        public async Task<bool> SetCityWarningList(string cityNum)
        {

            var entity = City.Cities.FirstOrDefault(c => c.Id == cityNum);
            GlobalViewModel.Global.SetCityName(entity.AreaName);

            // This runs before the update, and the fallback below reads
            // RequestContext.Current.City after this call.
            RequestContext.SetCurrentCity(cityNum);

            CityContext context = new CityContext(cityNum);
            // Data is fetched anew here instead of coming from the cache that PropertyChange uses;
            // when the fetch fails, the data the current city already holds is listed.
            if (!await context.Update()) context = RequestContext.Current.City;

            List<MyCityViewEntity> warningList = new List<MyCityViewEntity>();

            foreach (var wItem in context.WeatherDataObject.Warning.Warnings)
            {
                var result = new MyCityViewEntity()
                {
                    Id = cityNum,
                    AreaName = context.WeatherDataObject.Live.CityName,
                    Warnings = new List<WarningViewEntity>() { wItem }
                };
                warningList.Add(result);
            }

            MyWarnings = new ObservableCollection<MyCityViewEntity>(warningList);

            // Returns true even when the update failed and the current city's data was used.
            return true;
        }

        #region property

        /// <summary>
        /// The setter signals only replacement of the collection; adding items is signalled by the
        /// ObservableCollection itself.
        /// </summary>
        public ObservableCollection<MyCityViewEntity> MyCities
        {
            get { return _myCities; }
            set
            {
                _myCities = value;
                OnPropertyChanged("MyCities");
            }
        }

        public ObservableCollection<MyCityViewEntity> MyWarnings
        {
            get { return _myWarnings; }
            set
            {
                _myWarnings = value;
                OnPropertyChanged("MyWarnings");
            }
        }
        #endregion
    }
}
