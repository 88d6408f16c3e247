#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class ChartWindLiveDetail : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Canvas canvas;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/ChartWindLiveDetail.xaml", System.UriKind.Relative));
            this.canvas = ((System.Windows.Controls.Canvas)(this.FindName("canvas")));
        }
    }
}

#pragma warning restore 1591
