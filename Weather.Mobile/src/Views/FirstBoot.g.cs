#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class FirstBoot : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.TextBlock txtCityName;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/FirstBoot.xaml", System.UriKind.Relative));
            this.txtCityName = ((System.Windows.Controls.TextBlock)(this.FindName("txtCityName")));
        }
    }
}

#pragma warning restore 1591
