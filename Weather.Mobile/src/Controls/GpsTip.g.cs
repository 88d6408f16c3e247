#pragma warning disable 1591

namespace Weather.Mobile.Controls {

    public partial class GpsTip : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.TextBlock txtcity;

        internal System.Windows.Controls.StackPanel spCity;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Controls/GpsTip.xaml", System.UriKind.Relative));
            this.txtcity = ((System.Windows.Controls.TextBlock)(this.FindName("txtcity")));
            this.spCity = ((System.Windows.Controls.StackPanel)(this.FindName("spCity")));
        }
    }
}

#pragma warning restore 1591
