/*
 * Presents weather indexes for one of three days, limited to the user's chosen set. PropertyChange
 * filters the supplied indexes by the abbreviations in Settings.IndexListSetting. When none match,
 * it falls back to the first ten and saves them as the choice, then builds IndexList for the day
 * held in Day. ToToday, ToTomorrw and ToAcquired each project AllIndexList into view entities with
 * that day's description and level, and record the day in Day. SaveCustomIndex records which
 * abbreviations were added or removed before replacing the stored choice.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.Serialization;
using Weather.Mobile.Core.ViewModel;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;

namespace Weather.Mobile.ViewModels.ViewModel.Weather
{
    [DataContract]
    public class IndexViewModel :ViewModelBase
    {
        [DataMember]
        private readonly List<WeatherIndex> _indexes;
        /// <summary>
        /// Selects the description set: 2 is tomorrow, 3 is acquired and any other value is today.
        /// The To methods set it to 1, 2 or 3.
        /// </summary>
        public int Day;
        private ObservableCollection<IndexViewEntity> _indexList;
        private List<WeatherIndex> _allIndexList;

        /// <summary>
        /// Leaves _indexes null, so PropertyChange does nothing and GetCustomIndexList returns
        /// null.
        /// </summary>
        public IndexViewModel()
        {
        }

        public IndexViewModel(List<WeatherIndex> indexes)
        {
            _indexes = indexes;
            // Day is still 0 at this point, so construction ends in ToToday and Day becomes 1.
            PropertyChange();
        }

        public void PropertyChange()
        {
            if (_indexes==null)
            {
                return;
            }
            var customIndexes = Models.Settings.IndexListSetting;
            AllIndexList = _indexes.Where(c => customIndexes.Contains(c.Abbreviation)).ToList();
            // For example, if the stored setting names no abbreviation present in indexes, the
            // first ten indexes (or all of them, if there are fewer) become the list and are saved
            // as the user's choice.
            if (AllIndexList.Count == 0)
            {
                AllIndexList = _indexes.Take(10).ToList();
                SaveCustomIndex(AllIndexList.Select(c=>c.Abbreviation).ToList());
            }


            switch (Day)
            {
                case 2:
                    ToTomorrw();
                    break;
                case 3:
                    ToAcquired();
                    break;
                default:
                    ToToday();
                    break;
            }
        }

        /// <summary>
        /// Lists every supplied index, not only the chosen ones, and flags those whose abbreviation
        /// is in the stored setting.
        /// </summary>
        public List<IndexViewEntity> GetCustomIndexList()
        {
            var customList = Models.Settings.IndexListSetting;
            if (_indexes==null)
            {
                return null;
            }
            return _indexes.Select(index => new IndexViewEntity
                                            {
                                                Abbreviation = index.Abbreviation,
                                                Name = index.Name,
                                                IsCustomIndex = customList.Contains(index.Abbreviation)
                                            })
                                            .ToList();
        }

        public void SaveCustomIndex(List<string> indexes)
        {
            // Both differences are taken against the stored list before it is replaced, so the add
            // and delete records describe the change from the old choice to the new one. Except
            // also drops duplicates.
            var add = indexes.Except(Models.Settings.IndexListSetting);
            foreach (var s in add)
            {
                UserData.AddIndexList.Add(s);
            }
            var delete = Models.Settings.IndexListSetting.Except(indexes);
            foreach (var s in delete)
            {
                UserData.DeleteIndexList.Add(s);
            }
            Models.Settings.IndexListSetting = indexes;
        }

        public List<string> GetCustomIndex()
        {
            return Models.Settings.IndexListSetting;
        }

        /// <summary>
        /// Requires PropertyChange to have set AllIndexList first. A fresh collection is assigned
        /// so that the IndexList setter notifies the view.
        /// </summary>
        public void ToToday()
        {
            var indexList = AllIndexList.Select(x => new IndexViewEntity
            {
                Abbreviation = x.Abbreviation,
                Name = x.Name,
                Description = x.DescriptionForToday,
                Level = x.LevelForToday
            }).ToList();
            IndexList = new ObservableCollection<IndexViewEntity>(indexList);
            Day = 1;
        }

        public void ToTomorrw()
        {
            var indexList = AllIndexList.Select(x => new IndexViewEntity
            {
                Abbreviation = x.Abbreviation,
                Name = x.Name,
                Description = x.DescriptionForTomorrow,
                Level = x.LevelForTomorrow
            }).ToList();
            IndexList = new ObservableCollection<IndexViewEntity>(indexList);
            Day = 2;
        }

        public void ToAcquired()
        {
            var indexList = AllIndexList.Select(x => new IndexViewEntity
            {
                Abbreviation = x.Abbreviation,
                Name = x.Name,
                Description = x.DescriptionForAcquired,
                Level = x.LevelForAcquired
            }).ToList();
            IndexList = new ObservableCollection<IndexViewEntity>(indexList);
            Day = 3;
        }
       
        [DataMember]
        public ObservableCollection<IndexViewEntity> IndexList { 
            get { return _indexList; }
            set
            {
                _indexList = value;
                OnPropertyChanged("IndexList");
            }
        }

        /// <summary>
        /// The filtered source for IndexList. Setting it does not rebuild IndexList until one of
        /// the To methods runs.
        /// </summary>
        [DataMember]
        public List<WeatherIndex> AllIndexList
        {
            get { return _allIndexList; }
            set
            {
                _allIndexList = value;
                OnPropertyChanged("AllIndexList");
            }
        }
    }
}
