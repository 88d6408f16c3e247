#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class AddCity : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal Microsoft.Phone.Controls.LongListSelector cityLongList;

        internal System.Windows.Controls.TextBox cityname;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/AddCity.xaml", System.UriKind.Relative));
            this.cityLongList = ((Microsoft.Phone.Controls.LongListSelector)(this.FindName("cityLongList")));
            this.cityname = ((System.Windows.Controls.TextBox)(this.FindName("cityname")));
        }
    }
}

#pragma warning restore 1591
