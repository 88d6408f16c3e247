// Stand-in for Silverlight's element base classes (DependencyObject, UIElement, FrameworkElement).
// Elements are property holders: values live in a dictionary so that bindings can follow and write
// back any property; DataContext is inherited down the logical tree; there is no layout or drawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace System.Windows
{
    /// <summary>
    /// SetValue stores the value under the property's name and pushes it to every TwoWay binding on
    /// that property except the one doing the writing. While updatingFrom is unset, it drops the
    /// other bindings on that property. It then calls OnValueChanged, but only if the value
    /// differs. A DataContext change refreshes bindings down the kids list and skips any element
    /// that sets its own DataContext. AddLogical and RemoveLogical keep Parent and kids in step:
    /// adding under a live tree queues Loaded on the dispatcher, and removing raises Unloaded at
    /// once.
    /// </summary>
    public abstract class DependencyObject
    {
        internal readonly Dictionary<string, object> values = new Dictionary<string, object>();
        internal List<BindingExpression> bindings;
        internal BindingExpression updatingFrom;

        public Dispatcher Dispatcher { get { return Dispatcher.Ui; } }

        public bool CheckAccess()
        {
            return Dispatcher.CheckAccess();
        }

        protected T Get<T>(T fallback = default(T), [CallerMemberName] string name = null)
        {
            object v;
            return values.TryGetValue(name, out v) ? (T)v : fallback;
        }

        protected void Set(object value, [CallerMemberName] string name = null)
        {
            SetValue(name, value);
        }

        internal void SetValue(string name, object value)
        {
            object old;
            values.TryGetValue(name, out old);
            values[name] = value;
            if (bindings != null)
            {
                foreach (var b in bindings.Where(b => b.Property.Name == name && b != updatingFrom).ToList())
                {
                    if (b.Binding.Mode == BindingMode.TwoWay)
                        b.UpdateSource(value);
                    else if (updatingFrom == null)
                        bindings.Remove(b);
                }
            }
            if (!Equals(old, value))
                OnValueChanged(name, old, value);
        }

        internal virtual void OnValueChanged(string name, object old, object value)
        {
        }

        internal void AddBinding(BindingExpression b)
        {
            (bindings ?? (bindings = new List<BindingExpression>())).RemoveAll(x => x.Property.Name == b.Property.Name);
            bindings.Add(b);
            b.Refresh();
        }
    }

    public class UIElement : DependencyObject
    {
        public Visibility Visibility { get { return Get(Visibility.Visible); } set { Set(value); } }
        public double Opacity { get { return Get(1.0); } set { Set(value); } }
        public Transform RenderTransform { get { return Get<Transform>(); } set { Set(value); } }
        public Projection Projection { get { return Get<Projection>(); } set { Set(value); } }

        public event MouseButtonEventHandler MouseLeftButtonUp;
        public event MouseEventHandler MouseEnter;
        public event EventHandler<GestureEventArgs> Tap;
        public event RoutedEventHandler GotFocus;
        public event RoutedEventHandler LostFocus;

        /// <summary>
        /// Measure and Arrange do nothing in this stub, unlike Silverlight, where they compute
        /// DesiredSize and place the element; no size or layout is kept here.
        /// </summary>
        public void Measure(Size availableSize)
        {
        }

        public void Arrange(Rect finalRect)
        {
        }
    }

    public class FrameworkElement : UIElement
    {
        internal Dictionary<string, object> names;
        internal readonly List<FrameworkElement> kids = new List<FrameworkElement>();
        bool loaded;
        ResourceDictionary resources;

        public string Name { get { return Get<string>(); } set { Set(value); } }
        public DependencyObject Parent { get; internal set; }
        public double Width { get { return Get(double.NaN); } set { Set(value); } }
        public double Height { get { return Get(double.NaN); } set { Set(value); } }
        public Thickness Margin { get { return Get<Thickness>(); } set { Set(value); } }
        public HorizontalAlignment HorizontalAlignment { get { return Get(HorizontalAlignment.Stretch); } set { Set(value); } }
        public VerticalAlignment VerticalAlignment { get { return Get(VerticalAlignment.Stretch); } set { Set(value); } }
        public Style Style { get { return Get<Style>(); } set { Set(value); } }

        public ResourceDictionary Resources
        {
            get { return resources ?? (resources = new ResourceDictionary()); }
            set { resources = value; }
        }

        /// <summary>The local value, else the parent's: inherited down the logical tree.</summary>
        public object DataContext
        {
            get
            {
                object v;
                if (values.TryGetValue("DataContext", out v))
                    return v;
                var p = Parent as FrameworkElement;
                return p == null ? null : p.DataContext;
            }
            set { Set(value); }
        }

        public event RoutedEventHandler Loaded;
        public event RoutedEventHandler Unloaded;

        public object FindName(string name)
        {
            for (DependencyObject e = this; e != null; e = (e as FrameworkElement)?.Parent)
            {
                var fe = e as FrameworkElement;
                object found;
                if (fe?.names != null && fe.names.TryGetValue(name, out found))
                    return found;
                if (fe?.names != null)
                    break;
            }
            return null;
        }

        internal override void OnValueChanged(string name, object old, object value)
        {
            if (name == "DataContext")
                RefreshBindings(this, true);
        }

        internal static void RefreshBindings(FrameworkElement e, bool root)
        {
            if (!root && e.values.ContainsKey("DataContext"))
            {
                return;
            }
            if (e.bindings != null)
                foreach (var b in e.bindings.ToList())
                    b.Refresh();
            foreach (var k in e.kids.ToList())
                RefreshBindings(k, false);
        }

        internal void AddLogical(FrameworkElement child)
        {
            if (child == null || child.Parent == this)
                return;
            (child.Parent as FrameworkElement)?.kids.Remove(child);
            child.Parent = this;
            kids.Add(child);
            if (!child.values.ContainsKey("DataContext"))
                RefreshBindings(child, false);
            if (IsLive)
                Dispatcher.BeginInvoke(() => { if (child.IsLive) child.RaiseLoaded(); });
        }

        internal void RemoveLogical(FrameworkElement child)
        {
            if (child != null && child.Parent == this)
            {
                kids.Remove(child);
                child.Parent = null;
                child.Unload();
                if (!child.values.ContainsKey("DataContext"))
                    RefreshBindings(child, false);
            }
        }

        /// <summary>On the screen: under the phone's frame or an open popup.</summary>
        internal bool IsLive
        {
            get
            {
                FrameworkElement e = this;
                while (e.Parent is FrameworkElement)
                    e = (FrameworkElement)e.Parent;
                return e is System.Windows.Controls.Frame || (e is System.Windows.Controls.Primitives.Popup && ((System.Windows.Controls.Primitives.Popup)e).IsOpen);
            }
        }

        /// <summary>Loaded, once each time the element comes onto the screen.</summary>
        internal void RaiseLoaded()
        {
            if (!loaded)
            {
                loaded = true;
                Loaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
            foreach (var k in kids.ToList())
                k.RaiseLoaded();
        }

        /// <summary>Unloaded, once each time the element leaves the screen.</summary>
        internal void Unload()
        {
            if (loaded)
            {
                loaded = false;
                Unloaded?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            }
            foreach (var k in kids.ToList())
                k.Unload();
        }
    }
}
