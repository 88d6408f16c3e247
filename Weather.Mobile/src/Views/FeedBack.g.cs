#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class FeedBack : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.TextBox txtContact;

        internal System.Windows.Controls.TextBox txtContent;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/FeedBack.xaml", System.UriKind.Relative));
            this.txtContact = ((System.Windows.Controls.TextBox)(this.FindName("txtContact")));
            this.txtContent = ((System.Windows.Controls.TextBox)(this.FindName("txtContent")));
        }
    }
}

#pragma warning restore 1591
