#pragma warning disable 1591

namespace Weather.Mobile {

    public partial class Settings : Microsoft.Phone.Controls.PhoneApplicationPage {
        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Settings.xaml", System.UriKind.Relative));
        }
    }
}

#pragma warning restore 1591
