// Stand-in for Microsoft.Phone.Controls (pages, the frame, Pivot, LongListSelector, WebBrowser) and
// the Windows Phone Toolkit controls the app uses (TransitionFrame, ContextMenu, MenuItem,
// ListPicker, ToggleSwitch), as property holders with their events.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using Microsoft.Phone.Shell;

namespace Microsoft.Phone.Controls
{

    public class PhoneApplicationPage : Page
    {
        readonly Dictionary<string, object> state = new Dictionary<string, object>();

        public IApplicationBar ApplicationBar { get; set; }
        /// <summary>
        /// Usable at any time in this stub, unlike the phone's page, which throws
        /// InvalidOperationException when State is read outside the span from OnNavigatedTo to
        /// OnNavigatedFrom.
        /// </summary>
        public IDictionary<string, object> State { get { return state; } }
    }

    public class PhoneApplicationFrame : Frame
    {
        /// <summary>The app's frame: the first one made, which the phone navigates.</summary>
        internal static PhoneApplicationFrame root;

        public PhoneApplicationFrame()
        {
            if (root == null)
                root = this;
        }
    }

    public class TransitionFrame : PhoneApplicationFrame
    {
    }

    public class Pivot : Selector
    {
        bool announced;

        public Pivot()
        {
            Loaded += (s, e) =>
            {
                if (announced || Items.Count == 0)
                    return;
                if (SelectedIndex < 0)
                    SelectedIndex = 0;
                else
                    RaiseSelectionChanged();
            };
            SelectionChanged += (s, e) => announced = true;
        }


        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (SelectedIndex < 0 && Items.Count > 0 && IsLive)
                SelectedIndex = 0;
        }
    }

    public class PivotItem : ContentControl
    {
        public object Header { get { return Get<object>(); } set { Set(value); } }
    }

    /// <summary>A list of items, or of groups of items (IsGroupingEnabled) with a header each.</summary>
    public class LongListSelector : Control, IItemsHost
    {
        readonly List<FrameworkElement> containers = new List<FrameworkElement>();
        readonly List<object> itemOf = new List<object>();

        public IList ItemsSource { get { return Get<IList>(); } set { Set(value); } }
        public DataTemplate ItemTemplate { get { return Get<DataTemplate>(); } set { Set(value); } }
        public DataTemplate GroupHeaderTemplate { get { return Get<DataTemplate>(); } set { Set(value); } }
        public bool IsGroupingEnabled { get { return Get(false); } set { Set(value); } }
        public object SelectedItem { get { return Get<object>(); } set { Set(value); } }

        public event SelectionChangedEventHandler SelectionChanged;

        public IList<FrameworkElement> Containers { get { return containers; } }

        /// <summary>The first item (or group header) on the screen.</summary>
        internal int top;

        /// <summary>
        /// Only moves top to the item's container; nothing scrolls, and an item not in the list
        /// leaves top as it was.
        /// </summary>
        public void ScrollTo(object item)
        {
            int i = containers.FindIndex(c => c.DataContext == item);
            if (i >= 0)
                top = i;
        }

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            if (name == "SelectedItem")
                SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { OriginalSource = this });
            else if (name == "ItemsSource" || name == "ItemTemplate" || name == "IsGroupingEnabled" || name == "GroupHeaderTemplate")
                Generate();
        }

        void Generate()
        {
            top = 0;
            foreach (var c in containers)
                RemoveLogical(c);
            containers.Clear();
            itemOf.Clear();
            foreach (var item in (IEnumerable)ItemsSource ?? new object[0])
            {
                if (!IsGroupingEnabled)
                {
                    Add(item, ItemsControl.Container(this, item, ItemTemplate));
                    continue;
                }
                if (GroupHeaderTemplate != null)
                    Add(null, ItemsControl.Container(this, item, GroupHeaderTemplate));
                foreach (var inner in (IEnumerable)item)
                    Add(inner, ItemsControl.Container(this, inner, ItemTemplate));
            }
        }

        void Add(object item, FrameworkElement container)
        {
            containers.Add(container);
            itemOf.Add(item);
            AddLogical(container);
        }

        /// <summary>Tapping an item selects it; a group header is not an item.</summary>
        void IItemsHost.Choose(FrameworkElement container)
        {
            int i = containers.IndexOf(container);
            if (i >= 0 && itemOf[i] != null)
                SelectedItem = itemOf[i];
        }
    }

    public sealed class WebBrowser : Control
    {
        /// <summary>
        /// Only stored: setting Source loads no page and raises no navigation events here, unlike
        /// the phone's WebBrowser, which navigates to the new address.
        /// </summary>
        public Uri Source { get { return Get<Uri>(); } set { Set(value); } }

    }

    /// <summary>A hold on an element opens the menu attached to it (toolkit ContextMenuService).</summary>
    public static class ContextMenuService
    {
        public static ContextMenu GetContextMenu(DependencyObject element)
        {
            object v;
            return element.values.TryGetValue("ContextMenuService.ContextMenu", out v) ? v as ContextMenu : null;
        }

        public static void SetContextMenu(DependencyObject element, ContextMenu value)
        {
            element.values["ContextMenuService.ContextMenu"] = value;
            if (value != null)
                value.Owner = element;
        }
    }

    public class ContextMenu : ItemsControl
    {
        internal static ContextMenu open;

        public DependencyObject Owner { get; internal set; }

        public bool IsOpen
        {
            get { return open == this; }
            set
            {
                if (value == IsOpen)
                    return;
                open = value ? this : null;
                if (value && Owner is FrameworkElement)
                    DataContext = ((FrameworkElement)Owner).DataContext;
            }
        }
    }

    public class MenuItem : HeaderedItemsControl
    {
        public event RoutedEventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            var menu = Parent as ContextMenu;
            if (menu != null)
                menu.IsOpen = false;
        }
    }

    /// <summary>A picker always shows one of its items: the first until another is chosen.</summary>
    public class ListPicker : Selector
    {
        public object Header { get { return Get<object>(); } set { Set(value); } }

        internal override void OnItemsChanged()
        {
            base.OnItemsChanged();
            if (SelectedIndex < 0 && SelectedItem == null && Items.Count > 0)
                SelectedIndex = 0;
        }
    }

    public class ToggleSwitch : ContentControl
    {
        public object Header { get { return Get<object>(); } set { Set(value); } }
        public bool? IsChecked { get { return Get<bool?>(false); } set { Set(value); } }


        /// <summary>A tap flips the switch.</summary>
        internal void Toggle()
        {
            IsChecked = IsChecked != true;
        }
    }
}
