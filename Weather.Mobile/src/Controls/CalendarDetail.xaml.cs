/*
 * Code-behind for a user control whose markup holds only an empty grid; the constructor just loads
 * that markup.
 */
using Microsoft.Phone.Controls;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using Weather.Mobile.Models;

namespace Weather.Mobile.Controls {
    public partial class CalendarDetail : UserControl {

        public CalendarDetail() {
            // Loads the markup and assigns LayoutRoot, which stays null until this call.
            InitializeComponent();
        }

    }
}
