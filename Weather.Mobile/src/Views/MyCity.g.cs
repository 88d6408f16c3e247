#pragma warning disable 1591

namespace Weather.Mobile.Views {
    using System;
    using System.Windows;
    using System.Windows.Automation;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Ink;
    using System.Windows.Markup;
    using System.Windows.Media.Animation;
    using Microsoft.Phone.Controls;

    public partial class MyCity : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Grid LayoutRoot;

        internal System.Windows.Controls.ProgressBar LoadProgressBar;

        internal System.Windows.Controls.ListBox MyCityControl;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/MyCity.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.LoadProgressBar = ((System.Windows.Controls.ProgressBar)(this.FindName("LoadProgressBar")));
            this.MyCityControl = ((System.Windows.Controls.ListBox)(this.FindName("MyCityControl")));
        }
    }
}

#pragma warning restore 1591
