/*
 * Renders a page's visual tree into a bitmap and writes it as a JPEG file in the application's
 * isolated storage.
 */
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Controls;

namespace Weather.Mobile.Core.Helpers
{
    public class BitmapHelper
    {
        /// <summary>
        /// 将当前页面保存为独立存储根目录下的JPEG图片
        /// </summary>
        public static void GenreateCurrentPageImage(PhoneApplicationPage page, string fileName)
        {
            // A null transform captures the page at its own size and position.
            var bitmap = new WriteableBitmap(page, null);
            using (var store = IsolatedStorageFile.GetUserStoreForApplication())
            using (var stream = store.OpenFile(fileName, FileMode.Create))
            {
                // Keeps the bitmap's full pixel size at quality 100, and FileMode.Create replaces
                // any earlier file of the same name.
                bitmap.SaveJpeg(stream, bitmap.PixelWidth, bitmap.PixelHeight, 0, 100);
            }
        }
    }
}
