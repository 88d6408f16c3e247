#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class ChartPrecipitationLiveDetail : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Shapes.Polyline polyline;

        internal System.Windows.Controls.Canvas canvas;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/ChartPrecipitationLiveDetail.xaml", System.UriKind.Relative));
            this.polyline = ((System.Windows.Shapes.Polyline)(this.FindName("polyline")));
            this.canvas = ((System.Windows.Controls.Canvas)(this.FindName("canvas")));
        }
    }
}

#pragma warning restore 1591
