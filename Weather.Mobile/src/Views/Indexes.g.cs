#pragma warning disable 1591

namespace Weather.Mobile.Views {

    public partial class Indexes : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Button btnToday;

        internal System.Windows.Controls.Button btnTomorrow;

        internal System.Windows.Controls.Button btnAcquired;

        internal System.Windows.Controls.ListBox allIndexList;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/Indexes.xaml", System.UriKind.Relative));
            this.btnToday = ((System.Windows.Controls.Button)(this.FindName("btnToday")));
            this.btnTomorrow = ((System.Windows.Controls.Button)(this.FindName("btnTomorrow")));
            this.btnAcquired = ((System.Windows.Controls.Button)(this.FindName("btnAcquired")));
            this.allIndexList = ((System.Windows.Controls.ListBox)(this.FindName("allIndexList")));
        }
    }
}

#pragma warning restore 1591
