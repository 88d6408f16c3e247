// Stand-in for Silverlight's ItemsControl, Selector and ListBox: items come from Items or
// ItemsSource (followed when it is an observable collection); each item gets one container, made
// from ItemTemplate with the item as its DataContext (an element item is its own container). A
// Selector's SelectedValue is the selected item's SelectedValuePath property, and selects by it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Markup;

namespace System.Windows.Controls
{
    /// <summary>What the phone host needs of a list: its item containers and a finger's choice.</summary>
    internal interface IItemsHost
    {
        IList<FrameworkElement> Containers { get; }

        void Choose(FrameworkElement container);
    }

    public sealed class ItemCollection : PresentationFrameworkCollection<object>
    {
    }

    [ContentProperty("Items")]
    public class ItemsControl : Control, IItemsHost
    {
        readonly ItemCollection items = new ItemCollection();
        readonly List<FrameworkElement> containers = new List<FrameworkElement>();
        INotifyCollectionChanged observed;
        bool filling;

        public ItemsControl()
        {
            items.changed = () => { if (!filling) Generate(); };
        }

        public ItemCollection Items { get { return items; } }
        public IEnumerable ItemsSource { get { return Get<IEnumerable>(); } set { Set(value); } }
        public DataTemplate ItemTemplate { get { return Get<DataTemplate>(); } set { Set(value); } }
        /// <summary>
        /// Stored but never used: the containers become logical children of the control itself,
        /// while Silverlight builds the items panel from this template and places the containers in
        /// it.
        /// </summary>
        public ItemsPanelTemplate ItemsPanel { get { return Get<ItemsPanelTemplate>(); } set { Set(value); } }

        public IList<FrameworkElement> Containers { get { return containers; } }

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            if (name == "ItemsSource")
            {
                if (observed != null)
                    observed.CollectionChanged -= SourceChanged;
                observed = value as INotifyCollectionChanged;
                if (observed != null)
                    observed.CollectionChanged += SourceChanged;
                Refill();
            }
            else if (name == "ItemTemplate")
                Generate();
        }

        void SourceChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (CheckAccess())
                Refill();
            else
                Dispatcher.BeginInvoke(Refill);
        }

        void Refill()
        {
            filling = true;
            items.Clear();
            if (ItemsSource != null)
                foreach (var item in ItemsSource.Cast<object>().ToList())
                    items.Add(item);
            filling = false;
            Generate();
        }

        /// <summary>Makes one container per item: the element itself, or the template made for it.</summary>
        void Generate()
        {
            foreach (var c in containers)
                RemoveLogical(c);
            containers.Clear();
            foreach (var item in items)
                containers.Add(Container(this, item, ItemTemplate));
            foreach (var c in containers)
                AddLogical(c);
            OnItemsChanged();
        }

        internal static FrameworkElement Container(FrameworkElement owner, object item, DataTemplate template)
        {
            var fe = item as FrameworkElement;
            if (fe != null)
                return fe;
            fe = template?.LoadContent() as FrameworkElement;
            if (fe == null)
                fe = new TextBlock { Text = item?.ToString() };
            fe.DataContext = item;
            return fe;
        }

        internal virtual void OnItemsChanged()
        {
        }

        void IItemsHost.Choose(FrameworkElement container)
        {
            Choose(containers.IndexOf(container));
        }

        internal virtual void Choose(int index)
        {
        }
    }

    public class HeaderedItemsControl : ItemsControl
    {
        public object Header { get { return Get<object>(); } set { Set(value); } }
    }
}

namespace System.Windows.Controls.Primitives
{
    public class Selector : ItemsControl
    {
        public int SelectedIndex { get { return Get(-1); } set { Select(value, null); } }

        public object SelectedItem { get { return Get<object>(); } set { Select(Items.IndexOf(value), value); } }

        /// <summary>The item's property that SelectedValue gives (and selects by).</summary>
        public string SelectedValuePath { get { return Get<string>(); } set { Set(value); } }

        public object SelectedValue { get { return Get<object>(); } set { Set(value); } }

        public event SelectionChangedEventHandler SelectionChanged;

        /// <summary>Selects one item (or none, -1) and raises SelectionChanged when it changes.</summary>
        internal void Select(int index, object wanted)
        {
            if (index < -1 || index >= Items.Count)
                throw new ArgumentOutOfRangeException("SelectedIndex");
            object old = SelectedItem, item = index < 0 ? wanted : Items[index];
            int oldIndex = SelectedIndex;
            SetValue("SelectedIndex", index);
            SetValue("SelectedItem", item);
            // SelectedValue is written only when a SelectedValuePath is set and an item is
            // selected, so it keeps its old value otherwise; in Silverlight it follows the
            // SelectedItem itself when the path is empty and becomes null on deselection.
            if (index >= 0 && SelectedValuePath != null)
                SetValue("SelectedValue", ValueOf(item));
            if (oldIndex != index || !Equals(old, item))
                RaiseSelectionChanged();
        }

        internal void RaiseSelectionChanged()
        {
            SelectionChanged?.Invoke(this, new SelectionChangedEventArgs { OriginalSource = this });
        }

        object ValueOf(object item)
        {
            return item == null || SelectedValuePath == null ? item : item.GetType().GetProperty(SelectedValuePath)?.GetValue(item);
        }

        int IndexOfValue(object value)
        {
            for (int i = 0; value != null && i < Items.Count; i++)
                if (Equals(ValueOf(Items[i]), value))
                    return i;
            return -1;
        }

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            if (name == "SelectedValue" && !Equals(ValueOf(SelectedItem), value) && IndexOfValue(value) >= 0)
                Select(IndexOfValue(value), null);
        }

        internal override void OnItemsChanged()
        {
            var item = SelectedItem;
            int now = item == null ? -1 : Items.IndexOf(item);
            if (now < 0)
                now = IndexOfValue(SelectedValue);
            if ((now != SelectedIndex || now >= 0 && !Equals(item, Items[now])) && (now >= 0 || SelectedIndex >= 0))
                Select(now, null);
        }

        internal override void Choose(int index)
        {
            SelectedIndex = index;
        }
    }
}

namespace System.Windows.Controls
{
    public class ListBox : System.Windows.Controls.Primitives.Selector
    {
        /// <summary>
        /// The body is empty, so nothing scrolls; Silverlight's ListBox scrolls so that the item's
        /// container comes into view.
        /// </summary>
        public void ScrollIntoView(object item)
        {
        }
    }
}
