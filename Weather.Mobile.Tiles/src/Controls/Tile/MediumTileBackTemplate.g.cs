#pragma warning disable 1591

namespace Weather.Mobile.Tiles.Controls.Tile {

    public partial class MediumTileBackTemplate : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Image img;

        internal System.Windows.Controls.TextBlock textWeekTomorrow;

        internal System.Windows.Controls.TextBlock textTemperatureTomorrow;

        internal System.Windows.Controls.TextBlock textWindTomorrow;

        internal System.Windows.Controls.Image imageAcquired;

        internal System.Windows.Controls.TextBlock textWeekAcquired;

        internal System.Windows.Controls.TextBlock textTemperatureAcquired;

        internal System.Windows.Controls.TextBlock textWindAcquired;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile.Tiles;component/Controls/Tile/MediumTileBackTemplate.xaml", System.UriKind.Relative));
            this.img = ((System.Windows.Controls.Image)(this.FindName("img")));
            this.textWeekTomorrow = ((System.Windows.Controls.TextBlock)(this.FindName("textWeekTomorrow")));
            this.textTemperatureTomorrow = ((System.Windows.Controls.TextBlock)(this.FindName("textTemperatureTomorrow")));
            this.textWindTomorrow = ((System.Windows.Controls.TextBlock)(this.FindName("textWindTomorrow")));
            this.imageAcquired = ((System.Windows.Controls.Image)(this.FindName("imageAcquired")));
            this.textWeekAcquired = ((System.Windows.Controls.TextBlock)(this.FindName("textWeekAcquired")));
            this.textTemperatureAcquired = ((System.Windows.Controls.TextBlock)(this.FindName("textTemperatureAcquired")));
            this.textWindAcquired = ((System.Windows.Controls.TextBlock)(this.FindName("textWindAcquired")));
        }
    }
}

#pragma warning restore 1591
