/*
 * Renders a XAML control off-screen into a PNG in isolated storage and returns an isostore URI
 * that a tile can use as its image. The pixel size comes from the TileSize value's name. Files go
 * under Shared/ShellContent/tiles, the folder tiles can read images from.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ImageTools;
using ImageTools.IO.Png;

namespace Weather.Mobile.Tile
{
    

    public class TileRender
    {
        /// <summary>
        /// The store handle is opened once for the type and reused by every render.
        /// </summary>
        static TileRender()
        {
            isoStore = IsolatedStorageFile.GetUserStoreForApplication();
        }

        private const string tiledirectory = "Shared/ShellContent/tiles/{0}.png";
        private static IsolatedStorageFile isoStore;
        public static Uri RenderTileTemplate(Control template, string filename, TileSize tileSize)
        {
            var strTileSize = tileSize.ToString();
            // Keeps the text after the last underscore and reads two three-digit numbers at
            // positions 0 and 4, so a name ending in _336x336 gives 336 by 336; the name must end
            // in that fixed shape.
            strTileSize = strTileSize.Substring(strTileSize.LastIndexOf('_') + 1);
            var size = new[] { Convert.ToInt32(strTileSize.Substring(0, 3)), Convert.ToInt32(strTileSize.Substring(4, 3)) };

            // A control outside the visual tree has no layout, so it is measured and arranged at
            // the tile size before Render draws it.
            template.Measure(new Size(size[0], size[1]));
            template.Arrange(new Rect(0, 0, size[0], size[1]));
            var tilerenderbitmap = new WriteableBitmap(size[0], size[1]);
            tilerenderbitmap.Render(template, null);

            tilerenderbitmap.Invalidate();

            var encoder = new PngEncoder();

            // The tiles folder is made on the first render. FileMode.Create overwrites an earlier
            // image with the same name, so the returned URI points at the latest render.
            var folder = Path.GetDirectoryName(string.Format(tiledirectory, filename));
            if (!isoStore.DirectoryExists(folder)) isoStore.CreateDirectory(folder);
            using (var tilefile = new IsolatedStorageFileStream(string.Format(tiledirectory, filename), FileMode.Create, isoStore))
            {

                encoder.Encode(ImageExtensions.ToImage(tilerenderbitmap), tilefile);
            }

            return GetUriFor(filename);


        }

        public static Uri GetUriFor(string filename)
        {
            return new Uri("isostore:/" + string.Format(tiledirectory, filename));
        }
    }
}
