#pragma warning disable 1591

namespace Weather.Mobile.Tiles.Controls.Tile {

    public partial class WideTileTemplate : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Image icon;

        internal System.Windows.Controls.TextBlock city;

        internal System.Windows.Controls.TextBlock textTemperature;

        internal System.Windows.Controls.TextBlock textTemperatureUnit;

        internal System.Windows.Controls.TextBlock textWeatherPhenomena;

        internal System.Windows.Controls.TextBlock textWind;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile.Tiles;component/Controls/Tile/WideTileTemplate.xaml", System.UriKind.Relative));
            this.icon = ((System.Windows.Controls.Image)(this.FindName("icon")));
            this.city = ((System.Windows.Controls.TextBlock)(this.FindName("city")));
            this.textTemperature = ((System.Windows.Controls.TextBlock)(this.FindName("textTemperature")));
            this.textTemperatureUnit = ((System.Windows.Controls.TextBlock)(this.FindName("textTemperatureUnit")));
            this.textWeatherPhenomena = ((System.Windows.Controls.TextBlock)(this.FindName("textWeatherPhenomena")));
            this.textWind = ((System.Windows.Controls.TextBlock)(this.FindName("textWind")));
        }
    }
}

#pragma warning restore 1591
