// Stand-in for the phone's System.IO.IsolatedStorage.IsolatedStorageSettings: the application's
// key/value settings, kept in memory and written to the isolated store (one file) on Save and when
// the process ends, so the app and its background agent share them and they last across starts.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.Serialization;
using System.Xml.Linq;

namespace System.IO.IsolatedStorage
{
    public sealed class IsolatedStorageSettings
    {
        const string FileName = "__ApplicationSettings";
        static IsolatedStorageSettings applicationSettings;
        readonly Dictionary<string, object> values = new Dictionary<string, object>();

        IsolatedStorageSettings()
        {
            Load();
            AppDomain.CurrentDomain.ProcessExit += (s, e) => Save();
        }

        public static IsolatedStorageSettings ApplicationSettings
        {
            get { return applicationSettings ?? (applicationSettings = new IsolatedStorageSettings()); }
        }

        public object this[string key]
        {
            get { return values[key]; }
            set { values[key] = value; }
        }

        public void Add(string key, object value)
        {
            values.Add(key, value);
        }

        public bool Contains(string key)
        {
            return values.ContainsKey(key);
        }

        public bool Remove(string key)
        {
            return values.Remove(key);
        }

        public bool TryGetValue<T>(string key, out T value)
        {
            object o;
            if (values.TryGetValue(key, out o) && o is T)
            {
                value = (T)o;
                return true;
            }
            value = default(T);
            return false;
        }

        public void Clear()
        {
            values.Clear();
        }

        /// <summary>Writes every setting (type name and DataContract XML of its value) to the store.</summary>
        public void Save()
        {
            var root = new XElement("settings");
            lock (values)
            {
                foreach (var pair in values)
                {
                    var item = new XElement("item", new XAttribute("key", pair.Key));
                    if (pair.Value != null)
                    {
                        Type type = pair.Value.GetType();
                        var ms = new MemoryStream();
                        new DataContractSerializer(type).WriteObject(ms, pair.Value);
                        ms.Position = 0;
                        item.Add(new XAttribute("type", type.AssemblyQualifiedName), XElement.Load(ms));
                    }
                    root.Add(item);
                }
            }
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(FileName, FileMode.Create))
            {
                root.Save(stream);
            }
        }

        void Load()
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.FileExists(FileName))
                {
                    return;
                }
                using (var stream = store.OpenFile(FileName, FileMode.Open))
                {
                    foreach (var item in XElement.Load(stream).Elements("item"))
                    {
                        var typeName = (string)item.Attribute("type");
                        Type type = typeName == null ? null : Type.GetType(typeName);
                        object value = null;
                        if (type != null)
                        {
                            using (var reader = item.FirstNode.CreateReader())
                            {
                                value = new DataContractSerializer(type).ReadObject(reader);
                            }
                        }
                        values[(string)item.Attribute("key")] = value;
                    }
                }
            }
        }
    }
}
