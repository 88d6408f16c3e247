/*
 * Turns weather warning records into display entities for a list. The constructor stores the
 * records, and PropertyChange maps each one to a WarningViewEntity and then replaces Warnings with
 * a new collection. After the parameterless constructor, or with null input, Warnings stays null.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Runtime.Serialization;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.ViewModels.ViewModel.Weather
{
    public class WarningViewModel : ViewModelBase
    {
        private IEnumerable<WeatherWarning> _weatherWarning;
        private ObservableCollection<WarningViewEntity> _warnings;

        public WarningViewModel()
        {
        }

        public WarningViewModel(IEnumerable<WeatherWarning> weatherWarning)
        {
            _weatherWarning = weatherWarning;
            PropertyChange();
        }

        /// <summary>
        /// Rebuilds the whole list from the stored records on every call, so repeated calls replace
        /// Warnings rather than appending to it.
        /// </summary>
        public void PropertyChange()
        {
            if (_weatherWarning == null)
                return;
            var list = new List<WarningViewEntity>();
            foreach (var w in _weatherWarning)
            {
                // Icon joins the type and level icon strings, and Name joins the type and level
                // names, so each entity stands for one warning type at one level.
                var warning = new WarningViewEntity
                {
                    Icon = w.TypeIcon + w.LevelIcon,
                    Name = w.TypeName+w.LevelName,
                    ReleaseTime = w.ReleaseTime,
                    ReleaseContent = w.ReleaseContent
                };
                list.Add(warning);
            }
            Warnings = new ObservableCollection<WarningViewEntity>(list);
        }

        [DataMember]
        public ObservableCollection<WarningViewEntity> Warnings
        {
            get { return _warnings; }
            set { _warnings = value; OnPropertyChanged("Warnings"); }
        }

    }
}
