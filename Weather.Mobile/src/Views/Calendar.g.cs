#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class Calendar : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal WPControls.Calendar Cal;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/Calendar.xaml", System.UriKind.Relative));
            this.Cal = ((WPControls.Calendar)(this.FindName("Cal")));
        }
    }
}

#pragma warning restore 1591
