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

    public partial class NewsList : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Grid LayoutRoot;

        internal System.Windows.Controls.ScrollViewer scrollNews;

        internal System.Windows.Controls.ListBox lbNews;

        internal System.Windows.Controls.StackPanel spCurrentNum;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/NewsList.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.scrollNews = ((System.Windows.Controls.ScrollViewer)(this.FindName("scrollNews")));
            this.lbNews = ((System.Windows.Controls.ListBox)(this.FindName("lbNews")));
            this.spCurrentNum = ((System.Windows.Controls.StackPanel)(this.FindName("spCurrentNum")));
        }
    }
}

#pragma warning restore 1591
