/*
 * Forecast page whose code only loads its XAML layout.
 */
using Weather.Mobile.ViewModels;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Views
{
    public partial class Forecast : PhoneApplicationPage
    {
        // 构造函数
        public Forecast()
        {
            InitializeComponent();
        }
    }
}
