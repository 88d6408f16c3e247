/*
 * Each method opens the application's isolated store and closes it again when the call ends, so
 * nothing is held between calls. Paths are built with Path.Combine(folder, file). Reading and
 * writing use StreamReader and StreamWriter, whose default encoding is UTF-8. The overload that
 * takes a single pack URI reads from the application package instead of isolated storage.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;

namespace Weather.Mobile.Core.LocalStorage
{
    /// <summary>
    /// UTF-8 text files in the application's isolated storage, at folder/file, and text resources
    /// of the application package.
    /// </summary>
    public class FileStorage
    {
        public static bool FileExists(string folder, string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // Reports only whether the file exists; it does not create the folder or the file.
                return store.FileExists(Path.Combine(folder, file));
            }
        }

        public static string Read(string folder, string file)
        {
            // FileMode.Open throws when the file is absent, so check with FileExists first when
            // the file may be missing.
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var reader = new StreamReader(store.OpenFile(Path.Combine(folder, file), FileMode.Open, FileAccess.Read)))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 读取程序包中的资源，如 /Weather.Mobile;component/Assets/CityData.csv
        /// </summary>
        public static string Read(string packUri)
        {
            // The pack URI is treated as relative, as in the example path above.
            var resource = Application.GetResourceStream(new Uri(packUri, UriKind.Relative));
            using (var reader = new StreamReader(resource.Stream))
            {
                return reader.ReadToEnd();
            }
        }

        /// <summary>
        /// 保存文件，文件夹不存在时先创建，文件已存在时覆盖
        /// </summary>
        public static void Save(string folder, string file, string content)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                if (!store.DirectoryExists(folder))
                {
                    // The folder has to exist before OpenFile can create a file inside it.
                    store.CreateDirectory(folder);
                }
                // FileMode.Create cuts an existing file to zero length, so shorter content leaves
                // no old text behind.
                using (var writer = new StreamWriter(store.OpenFile(Path.Combine(folder, file), FileMode.Create)))
                {
                    writer.Write(content);
                }
            }
        }

        public static void DeleteFile(string folder, string file)
        {
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            {
                // A file that does not exist is skipped without an error.
                if (store.FileExists(Path.Combine(folder, file)))
                {
                    store.DeleteFile(Path.Combine(folder, file));
                }
            }
        }
    }
}
