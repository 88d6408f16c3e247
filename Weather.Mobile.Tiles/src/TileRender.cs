/*
 * Renders a control into a PNG in isolated storage and returns an isostore: URI that tile data can
 * point at. The control is laid out at the pixel size spelled in its TileSize name, converted to
 * an image with ImageTools and written under the shared tile folder; GetUriFor builds the same
 * path without rendering.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ImageTools;
using System.Runtime.InteropServices;
using ImageTools.IO.Png;
using System.IO;
using System.IO.IsolatedStorage;

namespace Weather.Mobile.Tiles
{
    public class TileRender
    {
        #region IsolatedStorage Folders

        /// <summary>
        /// Shared/ShellContent is the isolated-storage folder the phone's tiles load images from;
        /// {0} takes the file name.
        /// </summary>
        private const string tiledirectory = "Shared/ShellContent/tiles/{0}";
        #endregion


        /// <summary>
        /// 将 Template 呈现为图片 并返回URL
        /// </summary>
        /// <param name="template">The template.</param>
        /// <param name="filename">The filename.</param>
        /// <param name="tileSize">Size of the tile.</param>
        /// <returns></returns>
        public static Uri RenderTileTemplate(Control template, string filename, TileSize tileSize)
        {
            ImageTools.IO.Encoders.AddEncoder<PngEncoder>();
            string sizeText = tileSize.ToString();
            // Wide_691x336 becomes "691x336", giving width 691 from characters 0-2 and height 336
            // from characters 4-6. Both numbers must have three digits; None yields "Non" and
            // Convert.ToInt32 throws FormatException.
            sizeText = sizeText.Substring(sizeText.LastIndexOf('_') + 1);
            
            var dimentions = new int[2];
            dimentions[0] = Convert.ToInt32(sizeText.Substring(0, 3));
            dimentions[1] = Convert.ToInt32(sizeText.Substring(4, 3));

            // Layout runs before rendering so a template that is not on screen still has a size.
            template.Measure(new Size(dimentions[0], dimentions[1]));
            template.Arrange(new Rect(0, 0, dimentions[0], dimentions[1]));
            
            using (IsolatedStorageFile isf = IsolatedStorageFile.GetUserStoreForApplication())
            {
                //如果 文件夹不存在 则创建
                if (!isf.DirectoryExists(string.Format(tiledirectory, "")))
                {
                    isf.CreateDirectory(string.Format(tiledirectory, ""));
                }

                //文件夹和文件名
                using (var stream = isf.OpenFile(string.Format(tiledirectory, filename), FileMode.Create))
                {
                    ImageTools.ExtendedImage eimage = template.ToImage();
                    eimage.WriteToStream(stream, string.Format(tiledirectory, filename));
                    stream.Dispose();
                    stream.Close();
                    eimage.Frames.Clear();
                    isf.Dispose(); //一定要写 免得缓存了 
                }
            }
            return GetUriFor(filename);
        }
        public static Uri GetUriFor(string filename)
        {
            // For "101_Medium_Tile.png" this gives
            // isostore:/Shared/ShellContent/tiles/101_Medium_Tile.png.
            return new Uri("isostore:/" + string.Format(tiledirectory, filename));
        }

        /// <summary>
        /// Determines whether this instance is garbage collection.
        /// </summary>
        /// <returns>
        /// 	<c>true</c> if this instance is gc; otherwise, <c>false</c>.
        /// </returns>
        private static bool IsGC()
        {
            return false;
        }




    }
}
