#pragma warning disable 1591

namespace Weather.Mobile.Controls {

    public partial class HumidityLiveChartControl : System.Windows.Controls.UserControl {
        internal System.Windows.Shapes.Polyline polyline_Hum;

        internal System.Windows.Controls.Canvas canvas;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Controls/HumidityLiveChartControl.xaml", System.UriKind.Relative));
            this.polyline_Hum = ((System.Windows.Shapes.Polyline)(this.FindName("polyline_Hum")));
            this.canvas = ((System.Windows.Controls.Canvas)(this.FindName("canvas")));
        }
    }
}

#pragma warning restore 1591
