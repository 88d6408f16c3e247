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

    public partial class NewsDetail : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Grid LayoutRoot;

        internal System.Windows.Controls.StackPanel TitlePanel;

        internal System.Windows.Controls.ProgressBar LoadProgressBar;

        internal System.Windows.Controls.TextBlock PageTitle;

        internal System.Windows.Controls.Grid ContentPanel;

        internal System.Windows.Controls.Image AdImage;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/NewsDetail.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.TitlePanel = ((System.Windows.Controls.StackPanel)(this.FindName("TitlePanel")));
            this.LoadProgressBar = ((System.Windows.Controls.ProgressBar)(this.FindName("LoadProgressBar")));
            this.PageTitle = ((System.Windows.Controls.TextBlock)(this.FindName("PageTitle")));
            this.ContentPanel = ((System.Windows.Controls.Grid)(this.FindName("ContentPanel")));
            this.AdImage = ((System.Windows.Controls.Image)(this.FindName("AdImage")));
        }
    }
}

#pragma warning restore 1591
