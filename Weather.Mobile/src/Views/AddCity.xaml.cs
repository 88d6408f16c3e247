/*
 * Lets the user pick a city from a grouped, scrollable list and saves its id to their list. On
 * arrival with no saved city, the answer to the privacy dialog decides whether a location popup is
 * shown or GPS locating is switched off. Typing in the search box scrolls the list. Lowercase
 * letters are matched against pinyin and spell inside the group for their first letter, and any
 * other input is matched against city names. A tapped row is turned away when six cities are
 * already stored or the city is already present. Otherwise its id is stored and the main page
 * opens with that id in the query string.
 */
using System;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Navigation;
using Weather.Mobile.Controls;
using Weather.Mobile.Models;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.MyCity;
namespace Weather.Mobile.Views
{
    public partial class AddCity
    {
        #region 变量

        /// <summary>
        /// Placeholder text kept in the search box while it is empty and unfocused; the search
        /// handler ignores it, so the placeholder never causes a scroll.
        /// </summary>
        private const string SearchTip = "输入北京或者beijing";
        private readonly AddCityViewModel _cityViewModel;
        private Microsoft.Phone.Controls.LongListSelector _currentSelector;
        #endregion

        

        #region 构造函数
        public AddCity()
        {
            InitializeComponent();
            _cityViewModel = new AddCityViewModel();
            DataContext = _cityViewModel;
        }
        #endregion

        #region 事件

        protected override void OnNavigatedFrom(NavigationEventArgs e)
        {
            UserData.LeavePage(GetType().Name);
        }

        protected override void OnNavigatedTo(NavigationEventArgs e)
        {
            // The notice and location prompt appear only while the saved list is empty, so a user
            // who already has a city is not asked again.
            var hasCity = MyCityViewEntity.GetMyCity().Any();
            if (!hasCity)
            {
                var messageBoxResult = MessageBox.Show("1.地理位置服务\r\n   中国天气通将使用您的当前位置，用于获取您所在位置的地理信息，从而为您快速获取所在位置的天气信息，为您提供更为人性化的本地气象信息服务。我们不会保存、跟踪您的位置信息，决不会向任何第三方透露您的位置信息，请放心使用。您可以在设置中禁用此功能。\r\n2.预警推送\r\n   中国天气通将使用推送功能为您及时推送当前重大气象灾害预警，突变天气通知；您可以在设置中禁用此功能。\r\n3.非个人化信息\r\n  中国天气通通过获取您的设备信息，我们亦进行流量统计，从而改进中国天气通的管理和服务。\r\n  中国天气通会在法律要求或符合中国天气通相关服务条款的情况下使用我们收集到的您的信息，绝对不会在您未授权的情况下向他人泄露。",
                    "隐私提示", MessageBoxButton.OKCancel);
                if (messageBoxResult == MessageBoxResult.OK)
                {
                    // The popup is pinned to the top with a 180-unit content area on the theme
                    // background brush, and the tip is given the popup that hosts it.
                    var currentPopup = new PopupCotainer(this);
                    currentPopup.Height = 900;
                    var gpsTip = new GpsTip
                                     {
                                         PopupCotainer = currentPopup //绑定当前
                                     };

                    currentPopup.popupArea.VerticalAlignment = VerticalAlignment.Top;
                    currentPopup.contentArea.Background = (SolidColorBrush)Application.Current.Resources["PhoneBackgroundBrush"];
                    currentPopup.contentArea.Height = 180;
                    currentPopup.Show(gpsTip);
                }
                else
                {
                    // Declining the notice switches GPS locating off in the stored settings.
                    Models.Settings.OpenGPSLocateSetting = false;
                }
            }
            
            UserData.EnterPage();
        }

        private void CitySearchKeyDown(object sender, TextChangedEventArgs e)
        {
            // The search runs in a later dispatcher pass and reads the box's text at that moment,
            // not when the event was raised.
            Dispatcher.BeginInvoke(() =>
            {
                var input = ((TextBox) sender).Text;
                if (!string.IsNullOrEmpty(input))
                {
                    if (input == SearchTip)
                    {
                        return;
                    }
                    // Only all-lowercase ASCII letters take the pinyin path; input such as
                    // "Beijing" or Chinese text falls through to the name search below.
                    if (Regex.IsMatch(input, "^[a-z]+$"))
                    {
                        var itemViewEntity = cityLongList.ItemsSource as ItemsViewEntity;
                        // Groups are keyed by an uppercase first letter, so "bj" is looked up only
                        // in group "B"; with no such group nothing scrolls.
                        var firstCityViewEntity =
                            itemViewEntity.FirstOrDefault(
                                c => c.Key == input[0].ToString().ToUpper());
                        if (firstCityViewEntity == null)
                        {
                            return;
                        }
                        var list =
                            firstCityViewEntity.Where(c => c.Pinyin.StartsWith(input.ToLower()) || c.Spell.ToLower().StartsWith(input.ToLower())).OrderBy(c => c.Id)
                                .ToList();
                        // For input of up to three letters, a city whose Spell equals the input
                        // ranks first, then the lowest Id. Longer input takes the lowest Id among
                        // the prefix matches. Example: for "bj", a city spelled "bj" beats one
                        // whose pinyin only starts with "bj".
                        var cityViewEntity = input.Length > 3
                                                 ? list.OrderBy(c => c.Id).FirstOrDefault()
                                                 : list.OrderBy(c => (c.Spell.ToLower() == input.ToLower()) ? 1 : 2).ThenBy(c=>c.Id).FirstOrDefault();
                        if (cityViewEntity != null)
                        {
                            cityLongList.ScrollTo(cityViewEntity);
                        }
                    }
                    else
                    {
                        var itemViewEntity = cityLongList.ItemsSource as ItemsViewEntity;
                        // The groups are scanned in order for the first city whose name starts with
                        // the input, and the list scrolls to that city.
                        foreach (var cityItemInGroupViewEntity in itemViewEntity)
                        {
                            var cityViewEntity = cityItemInGroupViewEntity.FirstOrDefault(c => c.Name.StartsWith(input));
                            if (cityViewEntity != null)
                            {
                                cityLongList.ScrollTo(cityViewEntity);
                                break;
                            }
                        }
                    }
                }
                else
                {
                    // Clearing the text scrolls to the second group, passing over the first.
                    var cityItemInGroupViewEntity = (cityLongList.ItemsSource as ItemsViewEntity).Skip(1).FirstOrDefault();
                    if (cityItemInGroupViewEntity != null) cityLongList.ScrollTo(cityItemInGroupViewEntity);
                }
                
            });
        }

        private void Grid_MouseLeftButtonUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            var cityList = MyCityViewEntity.GetMyCity();
            // Six is the cap on saved cities. This check runs before the duplicate test, so a full
            // list shows only the limit toast.
            if (cityList.Count == 6)
            {
                var toastPrompt = new Coding4Fun.Phone.Controls.ToastPrompt {Title = "您最多只能添加6个城市", Height = 60};
                toastPrompt.Show();
                return;
            }
            var clickedPanel = sender as StackPanel;
            var currCity = clickedPanel.DataContext as CityItemViewEntity;

            // The saved list holds city ids, which are compared with the tapped row's Id.
            if (cityList.Any(c => c == currCity.Id))
            {
                Coding4Fun.Phone.Controls.ToastPrompt toastPrompt = new Coding4Fun.Phone.Controls.ToastPrompt { Title = "您已添加过该城市", Height = 60 };
                
                toastPrompt.Show();
                return;
            }
            MyCityViewEntity.AddMyCity(currCity.Id);
            // The new id is passed to the main page as the city query value.
            NavigationService.Navigate(new Uri(string.Format("/MainPage.xaml?city={0}", currCity.Id), UriKind.Relative));
        }

        /// <summary>
        /// Focus clears the placeholder so typing starts in an empty box.
        /// </summary>
        private void TextBox_GotFocus(object sender, RoutedEventArgs e)
        {
            if (cityname.Text == SearchTip)
            {
                cityname.Text = string.Empty;
            }
        }

        /// <summary>
        /// Leaving the box empty puts the placeholder back.
        /// </summary>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            if (cityname.Text == string.Empty)
            {
                cityname.Text = SearchTip;
            }
        }

        #endregion
    }
}
