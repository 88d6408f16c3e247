// Stand-in for the WinRT parts the phone app calls: async results it awaits, the app package's
// install folder, the speech synthesizer (prints what it would say), the voice command service
// (installs the app's command file, which the phone host's `say` matches) and the URI launcher.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml.Linq;
using Microsoft.Phone;
using Windows.Foundation;

namespace Windows.Foundation
{
    public interface IAsyncAction
    {
    }

    public interface IAsyncOperation<TResult>
    {
    }

    internal sealed class AsyncResult<T> : IAsyncAction, IAsyncOperation<T>
    {
        internal readonly Task<T> Task;

        internal AsyncResult(Task<T> task)
        {
            Task = task;
        }
    }
}

namespace System
{
    public static class WindowsRuntimeSystemExtensions
    {
        public static TaskAwaiter GetAwaiter(this IAsyncAction source)
        {
            // Unlike the WinRT extension, which can await any IAsyncAction, this one only accepts
            // results made in this stub with a bool result; any other object fails the cast with
            // InvalidCastException.
            return ((Task)((AsyncResult<bool>)source).Task).GetAwaiter();
        }

        public static TaskAwaiter<TResult> GetAwaiter<TResult>(this IAsyncOperation<TResult> source)
        {
            return ((AsyncResult<TResult>)source).Task.GetAwaiter();
        }
    }
}

namespace Windows.Storage
{
    public sealed class StorageFolder
    {
        internal StorageFolder(string path)
        {
            Path = path;
        }

        public string Path { get; private set; }
    }
}

namespace Windows.ApplicationModel
{
    using Windows.Storage;

    /// <summary>The installed app: its folder is the one its assembly was loaded from.</summary>
    public sealed class Package
    {
        static readonly Package current = new Package();

        public static Package Current { get { return current; } }

        public StorageFolder InstalledLocation
        {
            get
            {
                var app = global::System.Windows.Application.Current;
                var location = app == null ? null : app.GetType().Assembly.Location;
                return new StorageFolder(string.IsNullOrEmpty(location) ? AppContext.BaseDirectory.TrimEnd('/') : global::System.IO.Path.GetDirectoryName(location));
            }
        }
    }
}

namespace Windows.Phone.Speech.Synthesis
{
    public sealed class SpeechSynthesizer
    {
        public IAsyncAction SpeakTextAsync(string content)
        {
            // The platform synthesizer speaks the text, and its operation ends when the speech is
            // done; this one only prints the text under "speech" and returns an already completed
            // result.
            PhoneOutput.Print("speech", content);
            return new AsyncResult<bool>(Task.FromResult(true));
        }
    }
}

namespace Windows.Phone.Speech.VoiceCommands
{
    public static class VoiceCommandService
    {
        sealed class Command
        {
            internal string Name, Target;
            internal Regex Pattern;
        }

        static readonly List<Command> installed = new List<Command>();

        /// <summary>Reads the app's voice command definitions (a file of the installed package).</summary>
        public static IAsyncAction InstallCommandSetsFromFileAsync(Uri file)
        {
            XElement vcd;
            string path = file.LocalPath;
            if (File.Exists(path))
                vcd = XElement.Load(path);
            else
            {
                var root = Windows.ApplicationModel.Package.Current.InstalledLocation.Path;
                var relative = path.StartsWith(root) ? path.Substring(root.Length).TrimStart('/') : Path.GetFileName(path);
                var info = global::System.Windows.Application.GetResourceStream(new Uri(relative, UriKind.Relative));
                if (info == null)
                    throw new FileNotFoundException("The voice command file was not found.", path);
                using (info.Stream)
                    vcd = XElement.Load(info.Stream);
            }
            installed.Clear();
            foreach (var set in vcd.Elements().Where(e => e.Name.LocalName == "CommandSet"))
            {
                var prefix = set.Elements().FirstOrDefault(e => e.Name.LocalName == "CommandPrefix")?.Value.Trim();
                var lists = set.Elements().Where(e => e.Name.LocalName == "PhraseList")
                    .ToDictionary(e => (string)e.Attribute("Label"), e => string.Join("|", e.Elements().Select(i => Regex.Escape(i.Value.Trim()))));
                foreach (var c in set.Elements().Where(e => e.Name.LocalName == "Command"))
                {
                    var target = (string)c.Elements().FirstOrDefault(e => e.Name.LocalName == "Navigate")?.Attribute("Target");
                    foreach (var listen in c.Elements().Where(e => e.Name.LocalName == "ListenFor"))
                    {
                        // Unlike platform speech recognition, matching here is a case-insensitive
                        // regex over typed words: [text] becomes optional, {label} a named group
                        // of that phrase list's items (any text if there is no such list), {*} any
                        // text, spaces become optional spaces, and the command prefix is optional.
                        var pattern = Regex.Replace(listen.Value.Trim(), @"\[([^\]]*)\]|\{([^}]*)\}|(\s+)|([^\[{\s]+)", m =>
                            m.Groups[1].Success ? "(?:" + Regex.Escape(m.Groups[1].Value) + ")?"
                            : m.Groups[2].Success ? (m.Groups[2].Value == "*" ? ".*?" : "(?<" + m.Groups[2].Value + ">" + (lists.ContainsKey(m.Groups[2].Value) ? lists[m.Groups[2].Value] : ".+?") + ")")
                            : m.Groups[3].Success ? @"\s*" : Regex.Escape(m.Value));
                        var pre = string.IsNullOrEmpty(prefix) ? "" : "(?:" + Regex.Escape(prefix) + @")?\s*";
                        installed.Add(new Command { Name = (string)c.Attribute("Name"), Target = target, Pattern = new Regex(@"^\s*" + pre + pattern + @"\s*$", RegexOptions.IgnoreCase) });
                    }
                }
            }
            PhoneOutput.Print("voice", "installed " + installed.Select(c => c.Name).Distinct().Count() + " voice commands from " + Path.GetFileName(path));
            return new AsyncResult<bool>(Task.FromResult(true));
        }

        /// <summary>
        /// The link the phone opens the app with for spoken words: the command's target page with
        /// voiceCommandName, reco (the words) and each phrase list's value; null when none matches.
        /// </summary>
        internal static string Match(string words, string defaultPage)
        {
            foreach (var c in installed)
            {
                var m = c.Pattern.Match(words);
                if (!m.Success)
                    continue;
                var query = ((c.Target ?? defaultPage).Contains("?") ? "&" : "?") + "voiceCommandName=" + Uri.EscapeDataString(c.Name) + "&reco=" + Uri.EscapeDataString(words);
                foreach (var g in c.Pattern.GetGroupNames().Where(n => !char.IsDigit(n[0])))
                    query += "&" + Uri.EscapeDataString(g) + "=" + Uri.EscapeDataString(m.Groups[g].Value);
                return "/" + (c.Target ?? defaultPage).TrimStart('/') + query;
            }
            return null;
        }
    }
}

namespace Windows.System
{
    public static class Launcher
    {
        public static IAsyncOperation<bool> LaunchUriAsync(Uri uri)
        {
            PhoneOutput.Print("launcher", uri.OriginalString);
            return new AsyncResult<bool>(Task.FromResult(true));
        }
    }
}
