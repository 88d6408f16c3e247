/*
 * A popup over its host page: Show puts the content into contentArea and opens the control in a
 * Popup until Close, or until the host page is left. A single popup (IsSingle) is one of
 * SingleList, which callers fill under the lock loc; showing one closes the other single popups
 * still open, so only the last one added stays on the screen.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls.Primitives;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Controls
{
    public partial class PopupCotainer
    {
        public static readonly object loc = new object();
        public static readonly List<PopupCotainer> SingleList = new List<PopupCotainer>();

        private readonly Popup _popup = new Popup();

        public bool IsSingle { get; set; }

        public PopupCotainer(PhoneApplicationPage host)
        {
            InitializeComponent();
            // The popup is not part of its host page, so it closes when the page is left.
            host.Unloaded += (sender, e) => Close();
        }

        public void Show(UIElement content)
        {
            if (IsSingle)
            {
                List<PopupCotainer> others;
                lock (loc)
                {
                    others = SingleList.Where(p => p != this).ToList();
                }
                foreach (var other in others)
                {
                    other.Close();
                }
            }
            contentArea.Children.Clear();
            contentArea.Children.Add(content);
            _popup.Child = this;
            _popup.IsOpen = true;
        }

        public void Close()
        {
            _popup.IsOpen = false;
            lock (loc)
            {
                SingleList.Remove(this);
            }
        }
    }
}
