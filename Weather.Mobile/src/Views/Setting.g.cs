#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class Setting : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Image AdImage;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/Setting.xaml", System.UriKind.Relative));
            this.AdImage = ((System.Windows.Controls.Image)(this.FindName("AdImage")));
        }
    }
}

#pragma warning restore 1591
