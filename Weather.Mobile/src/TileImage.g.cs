#pragma warning disable 1591

namespace Weather.Mobile {

    public partial class TileImage : System.Windows.Controls.UserControl {
        internal System.Windows.Controls.Canvas CanvasForTile;

        internal System.Windows.Controls.TextBlock YearAndMonthTextBlock;

        internal System.Windows.Controls.TextBlock DayTextBlock;

        private bool _contentLoaded;

        [System.Diagnostics.DebuggerNonUserCodeAttribute()]
        public void InitializeComponent() {
            if (_contentLoaded) {
                return;
            }
            _contentLoaded = true;
            System.Windows.Application.LoadComponent(this, new System.Uri("/Weather.Mobile;component/Tile.xaml", System.UriKind.Relative));
            this.CanvasForTile = ((System.Windows.Controls.Canvas)(this.FindName("CanvasForTile")));
            this.YearAndMonthTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("YearAndMonthTextBlock")));
            this.DayTextBlock = ((System.Windows.Controls.TextBlock)(this.FindName("DayTextBlock")));
        }
    }
}

#pragma warning restore 1591
