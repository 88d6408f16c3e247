/*
 * Lets the user choose which life indices are shown for the current city. Each navigation copies
 * the chosen abbreviations from the city's IndexViewModel into a working list and binds the full
 * index list. Tapping an item toggles its abbreviation in that list and recolours its name, but
 * will not let the number chosen drop below four. The save button writes the list back through the
 * view model, calls PropertyChange on the city's index data and navigates back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Microsoft.Phone.Controls;
using Weather.Mobile.ViewModels;
using Weather.Mobile.ViewModels.ViewModel.Weather;
using Weather.Mobile.Core;

namespace Weather.Mobile.Views
{
    public partial class CustomIndexes : PhoneApplicationPage
    {
        public CustomIndexes()
        {
            InitializeComponent();
            // Created once and reused; OnNavigatedTo refills it on every visit.
            _customIndexes = new List<string>();
        }
        private IndexViewModel _indexViewModel;
        private readonly List<string> _customIndexes;

        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            _indexViewModel = RequestContext.Current.City.WeatherDataObject.Index;
            var mIndexList = _indexViewModel.GetCustomIndex();
            // Cleared before refilling so that repeat visits do not duplicate entries; taps only
            // change this copy until save.
            _customIndexes.Clear();
            foreach (var index in mIndexList)
            {
                _customIndexes.Add(index);
            }
            allIndexList.ItemsSource = _indexViewModel.GetCustomIndexList();
        }

        private void AppbtnCustomIndexesSaveClick(object sender, EventArgs e)
        {
            if (_customIndexes == null) return;
            // Saves first, then calls PropertyChange, then goes back, in that order.
            _indexViewModel.SaveCustomIndex(_customIndexes);
            RequestContext.Current.City.WeatherDataObject.Index.PropertyChange();
            NavigationService.GoBack();
        }


        /// <summary>
        /// 未选中为白色 否则为蓝色
        /// </summary>
        private void StackPanelMouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            var myStackPanel = sender as StackPanel;
            var model = myStackPanel.DataContext as Weather.Mobile.ViewModels.ViewEntity.IndexViewEntity;
            // Looks up the indexName element inside the tapped item so its colour can show the
            // choice.
            var myTextBlock = myStackPanel.FindName("indexName") as TextBlock;
            if (_customIndexes == null) return;
            // An unchosen index is added and its name turns dark blue.
            if (!_customIndexes.Contains(model.Abbreviation))
            {
                myTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0x02, 0x2a, 0x56));
                _customIndexes.Add(model.Abbreviation);
            }
            else
            {
                // The check runs before removal, so with exactly four chosen a tap only shows the
                // message; with five chosen, one can be removed, leaving four.
                if (_customIndexes.Count() <= 4)
                {
                    MessageBox.Show("您需要至少保留4个指数");
                    return;
                }
                // White marks the index as no longer chosen.
                myTextBlock.Foreground = new System.Windows.Media.SolidColorBrush(System.Windows.Media.Color.FromArgb(0xff, 0xff, 0xff, 0xff));
                _customIndexes.Remove(model.Abbreviation);
            }   
        }
    }
}
