/*
 * Prepares the first-city screen. On construction, PropertyChange creates an empty Cities entity
 * and records whether any saved city exists. When no saved city exists, it also switches on the
 * automatic warning setting. It can be called again to refresh both values.
 */
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Settings;
using System.Linq;

namespace Weather.Mobile.ViewModels.ViewModel.MyCity
{
    public class AddCityViewModel : ViewModelBase
    {
        private ItemsViewEntity _cities;
        private bool _hasCity;
        public AddCityViewModel()
        {
           PropertyChange();
        }

       
        public void PropertyChange()
        {
            Cities = new ItemsViewEntity();
            // The saved cities are read only here, so HasCity changes only when PropertyChange
            // runs again.
            HasCity = MyCityViewEntity.GetMyCity().Any();
            if (HasCity) return;
            var settings = new SettingsViewModel();
            // Writes only when the setting is off, leaving a true value alone, and this line is
            // reached only while no city is saved.
            if (!settings.IsAutoWarningSetting) settings.IsAutoWarningSetting = true;
        }

        public void ShowSearchCity()
        {
        }

        private void ShowHotCity()
        {
        }

       
        public ItemsViewEntity Cities
        {
            get { return _cities; }
            set
            {
                _cities = value;
                OnPropertyChanged("Cities");
            }
        }

        public bool HasCity
        {
            get { return _hasCity; }
            set
            {
                _hasCity = value;
                OnPropertyChanged("HasCity");
            }
        }
    }
}
