/*
 * Runs a two-field feedback form whose boxes hold hint text when empty. The hints are cleared when
 * a box gets focus and put back when it loses focus. Sending is refused while either box still
 * shows its hint. Otherwise both texts go to FeedBackViewModel.Send, and a toast whose title
 * reflects the outcome appears. A successful send resets the form to its hints.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Microsoft.Phone.Controls;
using Weather.Mobile.ViewModels.ViewModel.User;
using Coding4Fun.Phone.Controls;
using Weather.Mobile.Models;

namespace Weather.Mobile.Views
{
    public partial class FeedBack : PhoneApplicationPage
    {
        /// <summary>
        /// The page tells an untouched box by exact comparison with these strings, so typing the
        /// hint text itself counts as empty.
        /// </summary>
        private const string ContactTips = "输入您的手机/邮箱";
        private const string ContentTips = "输入您的建议";
        public FeedBack()
        {
            InitializeComponent();
        }
        protected override void OnNavigatedTo(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.EnterPage();
        }

        protected override void OnNavigatedFrom(System.Windows.Navigation.NavigationEventArgs e)
        {
            UserData.LeavePage(this.GetType().Name);
        }

        private void TxtContactGotFocus(object sender, RoutedEventArgs e)
        {
            if (txtContact.Text == ContactTips)
            {
                txtContact.Text = string.Empty;
            }
        }
        private void TxtContentGotFocus(object sender, RoutedEventArgs e)
        {
            if (txtContent.Text == ContentTips)
            {
                txtContent.Text = string.Empty;
            }
        }
        /// <summary>
        /// Both boxes are checked whichever one lost focus, so any emptied box gets its hint back.
        /// </summary>
        private void TxtContactLostFocus(object sender, RoutedEventArgs e)
        {
            if (txtContact.Text == string.Empty)
            {
                txtContact.Text = ContactTips;
            }
            if (txtContent.Text == string.Empty)
            {
                txtContent.Text = ContentTips;
            }
        }

        private async void ButtonClick(object sender, EventArgs e)
        {
            string contact = txtContact.Text;
            string content = txtContent.Text;

            // Contact is checked first, so when both boxes are untouched, focus goes to the
            // contact box.
            if (contact == ContactTips || content == ContentTips)
            {
                if (contact == ContactTips)
                {
                    txtContact.Focus();
                }
                else
                {
                    txtContent.Focus();
                }
                return;
            }

            // The title starts as success and is overwritten only on failure. The toast is shown
            // after every send attempt.
            ToastPrompt toast = new ToastPrompt()
            {
                Title = "发送成功",
                Height=60
            };

            try
            {
                string result = await FeedBackViewModel.Send(contact, content);
                // Only the exact string "success" counts as sent. The boxes are reset only then,
                // so text from a failed send stays for another try.
                if (result != "success")
                {
                    toast.Title = "发送失败";
                }
                else
                {
                    txtContact.Text = ContactTips;
                    txtContent.Text = ContentTips;
                }
            }
            catch (Exception)
            {
                // Any exception from Send gets the same failure title rather than escaping this
                // async void handler.
                toast.Title = "发送失败";
            }
            toast.Show();
        }

    }
}
