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
    using ImageTools.Controls;
    using Microsoft.Phone.Controls;

    public partial class RadarsImage : Microsoft.Phone.Controls.PhoneApplicationPage {
        internal System.Windows.Controls.Grid LayoutRoot;

        internal System.Windows.Controls.Image playImage;

        internal ImageTools.Controls.AnimatedImage SingleImage;

        internal System.Windows.Controls.ListBox lbImage;

        internal System.Windows.Controls.ListBox lbTime;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Views/RadarsImage.xaml", System.UriKind.Relative));
            this.LayoutRoot = ((System.Windows.Controls.Grid)(this.FindName("LayoutRoot")));
            this.playImage = ((System.Windows.Controls.Image)(this.FindName("playImage")));
            this.SingleImage = ((ImageTools.Controls.AnimatedImage)(this.FindName("SingleImage")));
            this.lbImage = ((System.Windows.Controls.ListBox)(this.FindName("lbImage")));
            this.lbTime = ((System.Windows.Controls.ListBox)(this.FindName("lbTime")));
        }
    }
}

#pragma warning restore 1591
