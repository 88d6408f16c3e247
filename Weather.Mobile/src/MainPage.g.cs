#pragma warning disable 1591

namespace Weather.Mobile {

    public partial class MainPage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal Microsoft.Phone.Controls.Pivot pivot;

        internal Weather.Mobile.Views.Live Live;

        internal Weather.Mobile.Views.Indexes Indexes;

        internal Weather.Mobile.Views.TrendChart trendCart;

        internal Weather.Mobile.Views.CloudImage CloudPart;

        internal Weather.Mobile.Views.RadarsImage RadarsPart;

        internal Weather.Mobile.Views.NewsList Newses;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/MainPage.xaml", System.UriKind.Relative));
            this.pivot = ((Microsoft.Phone.Controls.Pivot)(this.FindName("pivot")));
            this.Live = ((Weather.Mobile.Views.Live)(this.FindName("Live")));
            this.Indexes = ((Weather.Mobile.Views.Indexes)(this.FindName("Indexes")));
            this.trendCart = ((Weather.Mobile.Views.TrendChart)(this.FindName("trendCart")));
            this.CloudPart = ((Weather.Mobile.Views.CloudImage)(this.FindName("CloudPart")));
            this.RadarsPart = ((Weather.Mobile.Views.RadarsImage)(this.FindName("RadarsPart")));
            this.Newses = ((Weather.Mobile.Views.NewsList)(this.FindName("Newses")));
        }
    }
}

#pragma warning restore 1591
