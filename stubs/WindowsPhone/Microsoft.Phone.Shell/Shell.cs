// Stand-in for Microsoft.Phone.Shell: the app's lifetime service (Launching, Activated,
// Deactivated, Closing and the transient State), the application bar, the system tray, and the
// Start screen's tiles (ShellTile). The tiles are kept in the isolated store, the app's own
// (primary) tile first, so the app and its background agent see the same Start screen.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Windows;
using System.Windows.Markup;
using System.Xml.Linq;

namespace Microsoft.Phone.Shell
{
    public enum IdleDetectionMode { Enabled, Disabled }

    public sealed class LaunchingEventArgs : EventArgs
    {
    }

    public sealed class ActivatedEventArgs : EventArgs
    {
        internal ActivatedEventArgs(bool preserved)
        {
            IsApplicationInstancePreserved = preserved;
        }

        public bool IsApplicationInstancePreserved { get; private set; }
    }

    public sealed class DeactivatedEventArgs : EventArgs
    {
    }

    public sealed class ClosingEventArgs : EventArgs
    {
    }

    public sealed class PhoneApplicationService
    {
        readonly Dictionary<string, object> state = new Dictionary<string, object>();

        public PhoneApplicationService()
        {
            Current = this;
        }

        public static PhoneApplicationService Current { get; private set; }

        public IDictionary<string, object> State { get { return state; } }
        /// <summary>
        /// Only stored: nothing here reacts to it, while on the phone Disabled keeps the screen
        /// from locking while the user is idle.
        /// </summary>
        public IdleDetectionMode UserIdleDetectionMode { get; set; }

        public event EventHandler<LaunchingEventArgs> Launching;
        public event EventHandler<ActivatedEventArgs> Activated;
        public event EventHandler<DeactivatedEventArgs> Deactivated;
        public event EventHandler<ClosingEventArgs> Closing;

        internal void RaiseLaunching()
        {
            Launching?.Invoke(this, new LaunchingEventArgs());
        }

        internal void RaiseActivated(bool preserved)
        {
            Activated?.Invoke(this, new ActivatedEventArgs(preserved));
        }

        internal void RaiseDeactivated()
        {
            Deactivated?.Invoke(this, new DeactivatedEventArgs());
        }

        internal void RaiseClosing()
        {
            Closing?.Invoke(this, new ClosingEventArgs());
        }
    }

    public interface IApplicationBar
    {
        bool IsVisible { get; set; }
        bool IsMenuEnabled { get; set; }
        IList Buttons { get; }
        IList MenuItems { get; }
    }

    [ContentProperty("Buttons")]
    public class ApplicationBar : IApplicationBar
    {
        readonly ArrayList buttons = new ArrayList();
        readonly ArrayList menuItems = new ArrayList();

        public ApplicationBar()
        {
            IsVisible = true;
            IsMenuEnabled = true;
        }

        public bool IsVisible { get; set; }
        public bool IsMenuEnabled { get; set; }
        public IList Buttons { get { return buttons; } }
        public IList MenuItems { get { return menuItems; } }
    }

    public class ApplicationBarMenuItem
    {
        public string Text { get; set; }

        public event EventHandler Click;

        internal void OnClick()
        {
            Click?.Invoke(this, EventArgs.Empty);
        }
    }

    public class ApplicationBarIconButton : ApplicationBarMenuItem
    {
        public Uri IconUri { get; set; }
    }

    public static class SystemTray
    {
        public static void SetIsVisible(DependencyObject element, bool isVisible)
        {
            element.values["SystemTray.IsVisible"] = isVisible;
        }
    }

    public abstract class ShellTileData
    {
        public string Title { get; set; }
    }

    public class StandardTileData : ShellTileData
    {
        public Uri BackgroundImage { get; set; }
        public int? Count { get; set; }
        public string BackTitle { get; set; }
        public Uri BackBackgroundImage { get; set; }
        public string BackContent { get; set; }
    }

    public class FlipTileData : ShellTileData
    {
        public Uri SmallBackgroundImage { get; set; }
        public Uri BackgroundImage { get; set; }
        public Uri BackBackgroundImage { get; set; }
        public Uri WideBackgroundImage { get; set; }
        public Uri WideBackBackgroundImage { get; set; }
        public int? Count { get; set; }
        public string BackTitle { get; set; }
        public string BackContent { get; set; }
        public string WideBackContent { get; set; }
    }

    /// <summary>A tile on the Start screen: its link into the app and the data it shows.</summary>
    public sealed class ShellTile
    {
        /// <summary>
        /// The tiles live in this file of the app's own isolated store, unlike on the phone, where
        /// the shell keeps them, so the app's store listings see this file and deleting it drops
        /// the secondary tiles on the next load.
        /// </summary>
        const string FileName = "__ShellTiles";
        static List<ShellTile> tiles;
        internal readonly SortedDictionary<string, string> data = new SortedDictionary<string, string>();

        ShellTile(Uri navigationUri)
        {
            NavigationUri = navigationUri;
        }

        public Uri NavigationUri { get; private set; }

        /// <summary>The app's tiles on the Start screen, its primary tile first.</summary>
        public static IEnumerable<ShellTile> ActiveTiles
        {
            get { return Tiles.ToList(); }
        }

        static List<ShellTile> Tiles
        {
            get
            {
                if (tiles != null)
                    return tiles;
                tiles = new List<ShellTile>();
                using (var store = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    if (store.FileExists(FileName))
                        using (var stream = store.OpenFile(FileName, FileMode.Open))
                            foreach (var t in XElement.Load(stream).Elements("tile"))
                            {
                                var tile = new ShellTile(new Uri((string)t.Attribute("uri"), UriKind.RelativeOrAbsolute));
                                foreach (var d in t.Elements("data"))
                                    tile.data[(string)d.Attribute("name")] = d.Value;
                                tiles.Add(tile);
                            }
                }
                if (tiles.Count == 0)
                    tiles.Add(new ShellTile(new Uri("/", UriKind.Relative)));
                return tiles;
            }
        }

        static void Save()
        {
            var root = new XElement("tiles", Tiles.Select(t => new XElement("tile", new XAttribute("uri", t.NavigationUri.OriginalString),
                t.data.Select(d => new XElement("data", new XAttribute("name", d.Key), d.Value)))));
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
                root.Save(stream);
        }

        public static void Create(Uri navigationUri, ShellTileData initialData)
        {
            Create(navigationUri, initialData, false);
        }

        /// <summary>Pins a secondary tile; a link already pinned throws, as on the phone.</summary>
        public static void Create(Uri navigationUri, ShellTileData initialData, bool supportsWideTile)
        {
            if (Tiles.Any(t => t.NavigationUri.OriginalString == navigationUri.OriginalString))
                throw new InvalidOperationException("Tiles can only be created when the application is in the foreground");
            // supportsWideTile is ignored here, and pinning leaves the app running, whereas on the
            // phone pinning a secondary tile takes the user to Start and deactivates the app.
            var tile = new ShellTile(navigationUri);
            Tiles.Add(tile);
            tile.Apply(initialData, "pinned");
        }

        /// <summary>Changes the data the update sets; what it leaves null stays as it was.</summary>
        public void Update(ShellTileData data)
        {
            Apply(data, "updated");
        }

        void Apply(ShellTileData data, string what)
        {
            foreach (var p in data.GetType().GetProperties())
            {
                var v = p.GetValue(data);
                if (v != null)
                    this.data[p.Name] = v is Uri ? ((Uri)v).OriginalString : v.ToString();
            }
            Save();
            PhoneOutput.Print("tile", what + " " + this);
        }

        public void Delete()
        {
            if (this == Tiles[0])
                throw new InvalidOperationException("The application's primary tile cannot be deleted.");
            Tiles.Remove(this);
            Save();
            PhoneOutput.Print("tile", NavigationUri.OriginalString + " unpinned");
        }

        internal static void Forget()
        {
            tiles = null;
        }

        public override string ToString()
        {
            return NavigationUri.OriginalString + " " + string.Join(" ", data.Select(d => d.Key + "=" + d.Value));
        }
    }
}
