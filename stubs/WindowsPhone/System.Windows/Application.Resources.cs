// Stand-in for Silverlight's Application.GetResourceStream: package resources are the embedded
// resources of the assemblies, named by their path inside the part's src/ folder, and found by
// the pack URI "/Assembly;component/path" (or a plain path in the application's own assembly).
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.Loader;
using System.Windows.Resources;

namespace System.Windows
{
    public partial class Application
    {
        public static StreamResourceInfo GetResourceStream(Uri uriResource)
        {
            string path = Uri.UnescapeDataString(uriResource.OriginalString).TrimStart('/');
            Assembly assembly = null;
            int component = path.IndexOf(";component/", StringComparison.OrdinalIgnoreCase);
            if (component >= 0)
            {
                assembly = FindAssembly(path.Substring(0, component));
                path = path.Substring(component + ";component/".Length);
            }
            else
            {
                assembly = Current != null ? Current.GetType().Assembly : Assembly.GetEntryAssembly();
            }
            if (assembly == null)
            {
                return null;
            }
            string name = assembly.GetManifestResourceNames()
                .FirstOrDefault(n => string.Equals(n, path, StringComparison.OrdinalIgnoreCase));
            Stream stream = name == null ? null : assembly.GetManifestResourceStream(name);
            return stream == null ? null : new StreamResourceInfo(stream);
        }

        /// <summary>Where the running app's assemblies are loaded (each new instance has its own).</summary>
        internal static AssemblyLoadContext LoadContext
        {
            get { return AssemblyLoadContext.GetLoadContext((Current != null ? Current.GetType() : typeof(Application)).Assembly); }
        }

        internal static Assembly FindAssembly(string name)
        {
            var loaded = LoadContext.Assemblies
                .FirstOrDefault(a => string.Equals(a.GetName().Name, name, StringComparison.OrdinalIgnoreCase));
            if (loaded != null)
            {
                return loaded;
            }
            try
            {
                return LoadContext.LoadFromAssemblyName(new AssemblyName(name));
            }
            catch (IOException)
            {
                return null;
            }
        }
    }
}

namespace System.Windows.Resources
{
    public class StreamResourceInfo
    {
        public StreamResourceInfo(Stream stream)
        {
            Stream = stream;
        }

        public Stream Stream { get; private set; }
    }
}
