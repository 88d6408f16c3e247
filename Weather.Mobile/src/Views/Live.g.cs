#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class Live : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.ItemsControl list;

        internal System.Windows.Controls.StackPanel liveDetail;

        internal System.Windows.Controls.StackPanel forecastDetail;

        internal System.Windows.Controls.StackPanel forecastDetail_nightWeather;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/Live.xaml", System.UriKind.Relative));
            this.list = ((System.Windows.Controls.ItemsControl)(this.FindName("list")));
            this.liveDetail = ((System.Windows.Controls.StackPanel)(this.FindName("liveDetail")));
            this.forecastDetail = ((System.Windows.Controls.StackPanel)(this.FindName("forecastDetail")));
            this.forecastDetail_nightWeather = ((System.Windows.Controls.StackPanel)(this.FindName("forecastDetail_nightWeather")));
        }
    }
}

#pragma warning restore 1591
