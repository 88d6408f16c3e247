#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class ChartTemperature7 : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Shapes.Polyline polyline1;

        internal System.Windows.Shapes.Polyline polyline2;

        internal System.Windows.Controls.Canvas canvas;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/ChartTemperature7.xaml", System.UriKind.Relative));
            this.polyline1 = ((System.Windows.Shapes.Polyline)(this.FindName("polyline1")));
            this.polyline2 = ((System.Windows.Shapes.Polyline)(this.FindName("polyline2")));
            this.canvas = ((System.Windows.Controls.Canvas)(this.FindName("canvas")));
        }
    }
}

#pragma warning restore 1591
