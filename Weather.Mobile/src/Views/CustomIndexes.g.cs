#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class CustomIndexes : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.ItemsControl allIndexList;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/CustomIndexes.xaml", System.UriKind.Relative));
            this.allIndexList = ((System.Windows.Controls.ItemsControl)(this.FindName("allIndexList")));
        }
    }
}

#pragma warning restore 1591
