/*
 * Lets the user pick one of their cities and a day count from 1 to 7, fetches the forecast text
 * for that pair from ShareViewModel, and opens the phone's SMS composer with that text as the
 * body.
 */
using System;
using System.Windows.Controls;
using Microsoft.Phone.Tasks;
using Weather.Mobile.ViewModels.ViewEntity;
using Weather.Mobile.ViewModels.ViewModel.Share;

namespace Weather.Mobile.Views
{
    /// <summary>
    ///     Sms 页面
    /// </summary>
    public partial class ShareSms
    {
        private readonly ShareViewModel _shareViewModel;
        private static readonly int[] DayArr = { 1, 2, 3, 4, 5, 6, 7 };

        /// <summary>
        /// Initializes a new instance of the <see cref="ShareSms" /> class.
        /// </summary>
        public ShareSms()
        {
            InitializeComponent();

            _shareViewModel = new ShareViewModel();
            days.ItemsSource = DayArr;
            DataContext = _shareViewModel;
        }

        private async void SendSmsClick(object sender, EventArgs e)
        {
            // Both pickers need a selection; the day count is read back by parsing the selected
            // number's text.
            var day = int.Parse(days.SelectedItem.ToString());
            var city = myCity.SelectedItem as MyCityViewEntity;
            var body = await ShareViewModel.GetForecastTextMessage(city.Id, day);
            var smsComposeTask = new SmsComposeTask {Body = body};
            smsComposeTask.Show();
        }
    }
}
