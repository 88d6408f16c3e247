// Stand-in for Silverlight's System.Windows.Controls: panels, text, buttons, images and the other
// controls the phone app uses, as property holders with their events. No layout, no drawing.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls.Primitives;
using System.Windows.Markup;
using System.Windows.Media;
using Microsoft.Phone;

namespace System.Windows
{
    /// <summary>A collection whose element items become logical children of its owner.</summary>
    public class PresentationFrameworkCollection<T> : Collection<T>
    {
        internal FrameworkElement owner;
        internal Action changed;

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            owner?.AddLogical(item as FrameworkElement);
            changed?.Invoke();
        }

        protected override void SetItem(int index, T item)
        {
            owner?.RemoveLogical(this[index] as FrameworkElement);
            base.SetItem(index, item);
            owner?.AddLogical(item as FrameworkElement);
            changed?.Invoke();
        }

        protected override void RemoveItem(int index)
        {
            owner?.RemoveLogical(this[index] as FrameworkElement);
            base.RemoveItem(index);
            changed?.Invoke();
        }

        protected override void ClearItems()
        {
            foreach (var item in this)
                owner?.RemoveLogical(item as FrameworkElement);
            base.ClearItems();
            changed?.Invoke();
        }
    }
}

namespace System.Windows.Controls
{
    public enum Orientation { Vertical, Horizontal }
    public enum ScrollBarVisibility { Disabled, Auto, Hidden, Visible }

    public delegate void SelectionChangedEventHandler(object sender, SelectionChangedEventArgs e);
    public delegate void TextChangedEventHandler(object sender, TextChangedEventArgs e);

    /// <summary>
    /// Carries no AddedItems or RemovedItems, unlike Silverlight's SelectionChangedEventArgs, so a
    /// handler here can only read the selection off the sender.
    /// </summary>
    public class SelectionChangedEventArgs : RoutedEventArgs
    {
    }

    public sealed class TextChangedEventArgs : RoutedEventArgs
    {
    }

    public sealed class UIElementCollection : PresentationFrameworkCollection<UIElement>
    {
    }

    public class Control : FrameworkElement
    {
        public Brush Background { get { return Get<Brush>(); } set { Set(value); } }
        public Brush Foreground { get { return Get<Brush>(); } set { Set(value); } }
        public double FontSize { get { return Get(20.0); } set { Set(value); } }
        public FontFamily FontFamily { get { return Get<FontFamily>(); } set { Set(value); } }

        /// <summary>The control the user last focused (one at a time, as on the phone).</summary>
        internal static Control focused;

        /// <summary>
        /// Always returns true and moves focus without checking IsEnabled, visibility or IsTabStop,
        /// whereas Silverlight's Control.Focus returns false for a control that cannot take focus.
        /// </summary>
        public bool Focus()
        {
            if (focused == this)
                return true;
            var old = focused;
            focused = this;
            old?.RaiseEvent("LostFocus", new RoutedEventArgs { OriginalSource = old });
            this.RaiseEvent("GotFocus", new RoutedEventArgs { OriginalSource = this });
            return true;
        }
    }

    [ContentProperty("Content")]
    public class ContentControl : Control
    {
        FrameworkElement presented;

        public object Content { get { return Get<object>(); } set { Set(value); } }
        public DataTemplate ContentTemplate { get { return Get<DataTemplate>(); } set { Set(value); } }

        protected virtual void OnContentChanged(object oldContent, object newContent)
        {
        }

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            if (name == "Content")
                OnContentChanged(old, value);
            if (name == "Content" || name == "ContentTemplate")
                Present();
        }

        /// <summary>The element shown: the content itself, or the content template made for it.</summary>
        void Present()
        {
            RemoveLogical(presented);
            var content = Content;
            presented = content as FrameworkElement;
            // A content that is not an element and has no ContentTemplate shows nothing here,
            // whereas Silverlight's ContentPresenter shows such content as its text.
            if (presented == null && content != null && ContentTemplate != null)
            {
                presented = ContentTemplate.LoadContent() as FrameworkElement;
                if (presented != null)
                    presented.DataContext = content;
            }
            AddLogical(presented);
        }
    }

    [ContentProperty("Content")]
    public class UserControl : Control
    {
        public UIElement Content
        {
            get { return Get<UIElement>(); }
            set
            {
                RemoveLogical(Content as FrameworkElement);
                Set(value);
                AddLogical(value as FrameworkElement);
            }
        }
    }

    public abstract class Panel : FrameworkElement
    {
        readonly UIElementCollection children = new UIElementCollection();

        protected Panel()
        {
            children.owner = this;
        }

        public UIElementCollection Children { get { return children; } }
        public Brush Background { get { return Get<Brush>(); } set { Set(value); } }
    }

    [ContentProperty("Children")]
    public class Grid : Panel
    {
        readonly List<RowDefinition> rows = new List<RowDefinition>();

        public List<RowDefinition> RowDefinitions { get { return rows; } }

        public static void SetRow(FrameworkElement element, int value)
        {
            element.values["Grid.Row"] = value;
        }

    }

    public sealed class RowDefinition : DependencyObject
    {
        public GridLength Height { get { return Get(new GridLength(1, GridUnitType.Star)); } set { Set(value); } }
    }

    [ContentProperty("Children")]
    public class StackPanel : Panel
    {
        public Orientation Orientation { get { return Get(Orientation.Vertical); } set { Set(value); } }
    }

    [ContentProperty("Children")]
    public class Canvas : Panel
    {
    }

    [ContentProperty("Child")]
    public sealed class Border : FrameworkElement
    {
        public UIElement Child
        {
            get { return Get<UIElement>(); }
            set
            {
                RemoveLogical(Child as FrameworkElement);
                Set(value);
                AddLogical(value as FrameworkElement);
            }
        }

        public Brush Background { get { return Get<Brush>(); } set { Set(value); } }
    }

    [ContentProperty("Text")]
    public sealed class TextBlock : FrameworkElement
    {
        public string Text { get { return Get(""); } set { Set(value); } }
        public double FontSize { get { return Get(20.0); } set { Set(value); } }
        public FontFamily FontFamily { get { return Get<FontFamily>(); } set { Set(value); } }
        public Brush Foreground { get { return Get<Brush>(); } set { Set(value); } }
        public TextWrapping TextWrapping { get { return Get(TextWrapping.NoWrap); } set { Set(value); } }
    }

    public class TextBox : Control
    {
        public string Text { get { return Get(""); } set { Set(value ?? ""); } }

        public event TextChangedEventHandler TextChanged;

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            if (name == "Text")
                TextChanged?.Invoke(this, new TextChangedEventArgs { OriginalSource = this });
        }
    }

    public class Button : ButtonBase
    {
    }

    public class HyperlinkButton : ButtonBase
    {
    }

    /// <summary>A tap checks it; checking one unchecks the others of its group beside it.</summary>
    public class RadioButton : ButtonBase
    {
        public bool? IsChecked { get { return Get<bool?>(false); } set { Set(value); } }
        public string GroupName { get { return Get<string>(); } set { Set(value); } }

        internal override void OnClick()
        {
            IsChecked = true;
            base.OnClick();
        }

        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            var parent = Parent as FrameworkElement;
            // Only RadioButtons under the same parent with an equal GroupName are unchecked; in
            // Silverlight a non-empty GroupName groups buttons across the whole visual root, not
            // just among siblings.
            if (name == "IsChecked" && (bool?)value == true && parent != null)
                foreach (var other in parent.kids.OfType<RadioButton>().Where(r => r != this && r.GroupName == GroupName).ToList())
                    other.IsChecked = false;
        }
    }

    public sealed class Image : FrameworkElement
    {
        public ImageSource Source { get { return Get<ImageSource>(); } set { Set(value); } }
        public Stretch Stretch { get { return Get(Stretch.Uniform); } set { Set(value); } }

        public event EventHandler<RoutedEventArgs> ImageOpened;
        public event EventHandler<ExceptionRoutedEventArgs> ImageFailed;

        /// <summary>
        /// Nothing is decoded or drawn; a new source "opens" once the UI queue runs, except an app
        /// package path that the app does not hold, which fails.
        /// </summary>
        internal override void OnValueChanged(string name, object old, object value)
        {
            base.OnValueChanged(name, old, value);
            var uri = (value as Media.Imaging.BitmapImage)?.UriSource;
            if (name != "Source" || value == null)
                return;
            bool missing = uri != null && !uri.IsAbsoluteUri && Application.GetResourceStream(new Uri(uri.OriginalString.Replace("../", "").TrimStart('/'), UriKind.Relative)) == null;
            Dispatcher.BeginInvoke(() =>
            {
                if (Source != value)
                    return;
                if (missing)
                    ImageFailed?.Invoke(this, new ExceptionRoutedEventArgs { OriginalSource = this, ErrorException = new Exception("AG_E_NETWORK_ERROR") });
                else
                    ImageOpened?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
            });
        }
    }

    public class ProgressBar : RangeBase
    {
        public bool IsIndeterminate { get { return Get(false); } set { Set(value); } }
    }

    public sealed class ScrollViewer : ContentControl
    {

        public static void SetVerticalScrollBarVisibility(DependencyObject element, ScrollBarVisibility value)
        {
            element.values["ScrollViewer.VerticalScrollBarVisibility"] = value;
        }

    }

    public sealed class ItemsPanelTemplate : FrameworkTemplate
    {
    }
}

namespace System.Windows.Controls.Primitives
{
    public abstract class ButtonBase : ContentControl
    {
        public event RoutedEventHandler Click;

        internal virtual void OnClick()
        {
            Click?.Invoke(this, new RoutedEventArgs { OriginalSource = this });
        }
    }

    public abstract class RangeBase : Control
    {
    }

    /// <summary>Shows its child over the page while open (the host lists open popups).</summary>
    [ContentProperty("Child")]
    public sealed class Popup : FrameworkElement
    {
        internal static readonly List<Popup> open = new List<Popup>();

        public UIElement Child
        {
            get { return Get<UIElement>(); }
            set
            {
                RemoveLogical(Child as FrameworkElement);
                Set(value);
                AddLogical(value as FrameworkElement);
            }
        }


        public bool IsOpen
        {
            get { return open.Contains(this); }
            set
            {
                if (value == IsOpen)
                    return;
                if (value)
                {
                    open.Add(this);
                    var child = Child as FrameworkElement;
                    if (child != null)
                        Dispatcher.BeginInvoke(() => { if (IsOpen) child.RaiseLoaded(); });
                }
                else
                {
                    open.Remove(this);
                    (Child as FrameworkElement)?.Unload();
                }
            }
        }

    }
}
