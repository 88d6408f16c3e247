// Stand-in for Silverlight's page navigation: a Frame navigates by URI to the page whose embedded
// .xaml resource matches (case-insensitive), makes its x:Class, passes the query string, raises
// Navigating (cancellable), Navigated and NavigationFailed, and keeps the back stack of page
// instances. Navigation runs on the UI queue, after the call that asked for it returns.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Navigation;
using System.Xml.Linq;

namespace System.Windows.Navigation
{
    /// <summary>
    /// Go runs each navigation in a fixed order: Navigating may cancel it, a New builds the page
    /// from its XAML while a Back takes the stored page instance off the back stack, the old page
    /// gets OnNavigatedFrom and is pushed onto the back stack only on New, then the new page
    /// receives its service, query string and Content before Navigated and OnNavigatedTo. A build
    /// failure goes to NavigationFailed and is rethrown unless a handler marks it handled.
    /// </summary>
    public enum NavigationMode { New, Back, Forward, Refresh, Reset }

    public delegate void NavigatedEventHandler(object sender, NavigationEventArgs e);
    public delegate void NavigatingCancelEventHandler(object sender, NavigatingCancelEventArgs e);
    public delegate void NavigationFailedEventHandler(object sender, NavigationFailedEventArgs e);

    public class NavigationEventArgs : EventArgs
    {
        public NavigationEventArgs(object content, Uri uri)
        {
            Content = content;
            Uri = uri;
        }

        public object Content { get; private set; }
        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; internal set; }
    }

    public class NavigatingCancelEventArgs : CancelEventArgs
    {
        public NavigatingCancelEventArgs(Uri uri, NavigationMode mode)
        {
            Uri = uri;
            NavigationMode = mode;
        }

        public Uri Uri { get; private set; }
        public NavigationMode NavigationMode { get; private set; }
    }

    public class NavigationFailedEventArgs : EventArgs
    {
        public NavigationFailedEventArgs(Uri uri, Exception exception)
        {
            Uri = uri;
            Exception = exception;
        }

        public Uri Uri { get; private set; }
        public Exception Exception { get; private set; }
        public bool Handled { get; set; }
    }

    public sealed class NavigationContext
    {
        internal NavigationContext(Uri uri)
        {
            QueryString = new Dictionary<string, string>();
            string s = uri.OriginalString;
            int q = s.IndexOf('?');
            if (q < 0)
                return;
            foreach (var pair in s.Substring(q + 1).Split('&').Where(p => p.Length > 0))
            {
                int eq = pair.IndexOf('=');
                QueryString[Uri.UnescapeDataString(eq < 0 ? pair : pair.Substring(0, eq))] = eq < 0 ? "" : Uri.UnescapeDataString(pair.Substring(eq + 1));
            }
        }

        public IDictionary<string, string> QueryString { get; private set; }
    }

    public class JournalEntry : DependencyObject
    {
        internal System.Windows.Controls.Page page;

        internal JournalEntry(Uri source)
        {
            Source = source;
        }

        public Uri Source { get; private set; }
    }

    /// <summary>
    /// This stub forwards only Navigate and GoBack to its frame; the phone's NavigationService also
    /// offers CanGoBack, BackStack, RemoveBackEntry and navigation events.
    /// </summary>
    public sealed class NavigationService
    {
        readonly System.Windows.Controls.Frame frame;

        internal NavigationService(System.Windows.Controls.Frame frame)
        {
            this.frame = frame;
        }

        public bool Navigate(Uri source)
        {
            return frame.Navigate(source);
        }

        public void GoBack()
        {
            frame.GoBack();
        }

    }
}

namespace System.Windows.Controls
{
    /// <summary>
    /// Only OnNavigatedTo and OnNavigatedFrom are called here; the phone's Page also has
    /// OnNavigatingFrom, which this stub neither declares nor raises.
    /// </summary>
    public class Page : UserControl
    {
        public NavigationContext NavigationContext { get; internal set; }
        public NavigationService NavigationService { get; internal set; }

        protected virtual void OnNavigatedTo(NavigationEventArgs e)
        {
        }

        protected virtual void OnNavigatedFrom(NavigationEventArgs e)
        {
        }


        internal void NavigatedTo(NavigationEventArgs e)
        {
            OnNavigatedTo(e);
        }

        internal void NavigatedFrom(NavigationEventArgs e)
        {
            OnNavigatedFrom(e);
        }

    }

    public class Frame : ContentControl
    {
        readonly List<JournalEntry> back = new List<JournalEntry>();
        readonly NavigationService service;

        public Frame()
        {
            service = new NavigationService(this);
        }

        public Uri CurrentSource { get; private set; }
        public bool CanGoBack { get { return back.Count > 0; } }

        /// <summary>Most recent first.</summary>
        public IEnumerable<JournalEntry> BackStack { get { return back.AsEnumerable().Reverse().ToList(); } }

        public event NavigatedEventHandler Navigated;
        public event NavigatingCancelEventHandler Navigating;
        public event NavigationFailedEventHandler NavigationFailed;

        public bool Navigate(Uri source)
        {
            Dispatcher.BeginInvoke(() => Go(source, NavigationMode.New));
            return true;
        }

        public void GoBack()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("Cannot go back when CanGoBack is false.");
            Dispatcher.BeginInvoke(() => Go(back.Last().Source, NavigationMode.Back));
        }

        public JournalEntry RemoveBackEntry()
        {
            if (!CanGoBack)
                throw new InvalidOperationException("The back stack is empty.");
            var entry = back.Last();
            back.RemoveAt(back.Count - 1);
            return entry;
        }

        internal void Go(Uri uri, NavigationMode mode)
        {
            var current = Content as Page;
            var navigating = new NavigatingCancelEventArgs(uri, mode);
            Navigating?.Invoke(this, navigating);
            if (navigating.Cancel || (mode == NavigationMode.Back && !CanGoBack))
                return;
            Page page;
            if (mode == NavigationMode.Back)
                page = RemoveBackEntry().page;
            else
            {
                try
                {
                    page = MakePage(uri);
                }
                catch (Exception ex)
                {
                    var failed = new NavigationFailedEventArgs(uri, ex);
                    NavigationFailed?.Invoke(this, failed);
                    if (!failed.Handled)
                        throw;
                    return;
                }
            }
            var e = new NavigationEventArgs(page, uri) { NavigationMode = mode };
            current?.NavigatedFrom(e);
            if (current != null && mode == NavigationMode.New)
                back.Add(new JournalEntry(CurrentSource) { page = current });
            page.NavigationService = service;
            page.NavigationContext = new NavigationContext(uri);
            CurrentSource = uri;
            Content = page;
            Navigated?.Invoke(this, e);
            page.NavigatedTo(e);
        }

        /// <summary>The page of a URI: its .xaml resource names the class (x:Class) to make.</summary>
        static Page MakePage(Uri uri)
        {
            string path = uri.OriginalString.Split('?')[0];
            var info = Application.GetResourceStream(new Uri(path, UriKind.Relative));
            if (info == null)
                throw new InvalidOperationException("No XAML was found at the location '" + path + "'.");
            string cls;
            using (info.Stream)
                cls = (string)XElement.Load(info.Stream).Attribute(XName.Get("Class", "http://schemas.microsoft.com/winfx/2006/xaml"));
            var type = Application.LoadContext.Assemblies.Concat(AppDomain.CurrentDomain.GetAssemblies()).Select(a => a.GetType(cls ?? "")).FirstOrDefault(t => t != null);
            if (type == null)
                throw new InvalidOperationException(path + ": no class " + cls);
            try
            {
                return (Page)Activator.CreateInstance(type);
            }
            catch (TargetInvocationException ex)
            {
                System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(ex.InnerException).Throw();
                throw;
            }
        }

        /// <summary>The page's lifecycle calls when the app leaves or returns to the screen.</summary>
        internal void Leave(NavigationMode mode)
        {
            (Content as Page)?.NavigatedFrom(new NavigationEventArgs(null, new Uri("app://external/")) { NavigationMode = mode });
        }

        internal void Return()
        {
            var page = Content as Page;
            page?.NavigatedTo(new NavigationEventArgs(page, CurrentSource) { NavigationMode = NavigationMode.Back });
        }
    }
}
