#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class ShareSms : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal Microsoft.Phone.Controls.ListPicker days;

        internal Microsoft.Phone.Controls.ListPicker myCity;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/ShareSms.xaml", System.UriKind.Relative));
            this.days = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("days")));
            this.myCity = ((Microsoft.Phone.Controls.ListPicker)(this.FindName("myCity")));
        }
    }
}

#pragma warning restore 1591
