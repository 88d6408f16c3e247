#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class EarlyWarningList : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.ListBox ContentList;

        internal System.Windows.Controls.TextBlock ShowContent;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/EarlyWarningList.xaml", System.UriKind.Relative));
            this.ContentList = ((System.Windows.Controls.ListBox)(this.FindName("ContentList")));
            this.ShowContent = ((System.Windows.Controls.TextBlock)(this.FindName("ShowContent")));
        }
    }
}

#pragma warning restore 1591
