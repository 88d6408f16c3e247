#pragma warning disable 1591

namespace Weather.Mobile.Controls {

    public partial class PopupCotainer : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Grid popupArea;

        internal System.Windows.Controls.Grid contentArea;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Controls/PopupCotainer.xaml", System.UriKind.Relative));
            this.popupArea = ((System.Windows.Controls.Grid)(this.FindName("popupArea")));
            this.contentArea = ((System.Windows.Controls.Grid)(this.FindName("contentArea")));
        }
    }
}

#pragma warning restore 1591
