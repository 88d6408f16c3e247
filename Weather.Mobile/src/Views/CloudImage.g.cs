#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class CloudImage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.ListBox lbImage;

        internal System.Windows.Controls.ListBox lbTime;

        internal System.Windows.Controls.Image SingleImage;

        internal System.Windows.Controls.Image playImage;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/CloudImage.xaml", System.UriKind.Relative));
            this.lbImage = ((System.Windows.Controls.ListBox)(this.FindName("lbImage")));
            this.lbTime = ((System.Windows.Controls.ListBox)(this.FindName("lbTime")));
            this.SingleImage = ((System.Windows.Controls.Image)(this.FindName("SingleImage")));
            this.playImage = ((System.Windows.Controls.Image)(this.FindName("playImage")));
        }
    }
}

#pragma warning restore 1591
