#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class TrendChart : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.ListBox lbChart;

        internal Weather.Mobile.Controls.TemperatureForecastChart ForecastChartTemperature;

        internal Weather.Mobile.Controls.TemperatureLiveChart LiveChartTemperature;

        internal Weather.Mobile.Controls.ChartWindLive LiveChartWind;

        internal Weather.Mobile.Controls.PrecipitationLiveChart LiveChartPrecipitation;

        internal Weather.Mobile.Controls.HumidityLiveChartControl LiveChartHumidity;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/TrendChart.xaml", System.UriKind.Relative));
            this.lbChart = ((System.Windows.Controls.ListBox)(this.FindName("lbChart")));
            this.ForecastChartTemperature = ((Weather.Mobile.Controls.TemperatureForecastChart)(this.FindName("ForecastChartTemperature")));
            this.LiveChartTemperature = ((Weather.Mobile.Controls.TemperatureLiveChart)(this.FindName("LiveChartTemperature")));
            this.LiveChartWind = ((Weather.Mobile.Controls.ChartWindLive)(this.FindName("LiveChartWind")));
            this.LiveChartPrecipitation = ((Weather.Mobile.Controls.PrecipitationLiveChart)(this.FindName("LiveChartPrecipitation")));
            this.LiveChartHumidity = ((Weather.Mobile.Controls.HumidityLiveChartControl)(this.FindName("LiveChartHumidity")));
        }
    }
}

#pragma warning restore 1591
