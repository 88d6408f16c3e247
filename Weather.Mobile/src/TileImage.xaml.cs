/*
 * Draws a 173 by 173 date tile with the current year, month and day, saves the canvas as a JPEG in
 * the shared tile folder, and sets it as the back image of a pinned city tile. All of this runs
 * from the constructor, so creating the control is enough to refresh the image.
 */
using System;
using System.IO;
using System.IO.IsolatedStorage;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using Microsoft.Phone.Shell;

namespace Weather.Mobile
{
    public partial class TileImage : UserControl
    {
        public TileImage()
        {
            InitializeComponent();
            CreateAndModify();
        }

        /// <summary>
        /// 更新磁贴大图，Date文字，Text组件，然后把images文件夹下的TileImage图片换成适格尺寸即可
        /// </summary>
        public void CreateAndModify()
        {
           
                YearAndMonthTextBlock.Text = DateTime.Today.ToString("yyyy年MM月"); 
                DayTextBlock.Text = DateTime.Today.Day.ToString();  
                
                // The bitmap captures the canvas as it stands after the text was set, so the text
                // must be assigned before this line.
                var writeableBitmap = new WriteableBitmap(this.CanvasForTile, null);

                const string tiledirectory = "Shared/ShellContent/tiles";

                const string filename = tiledirectory + "/" + "LiveTile.jpg";

                using (var isoStore = IsolatedStorageFile.GetUserStoreForApplication())
                {
                    // OpenFile does not create folders, so the tile folder is created on first
                    // use.
                    if (!isoStore.DirectoryExists(tiledirectory))
                    {
                        isoStore.CreateDirectory(tiledirectory);
                    }

                    using (var isoFileStream = isoStore.OpenFile(filename, FileMode.Create))
                    {
                        //使用这个重载让图片不会失真
                        writeableBitmap.SaveJpeg(isoFileStream, 173, 173, 0, 100);
                    }
                }

            var tiles = ShellTile.ActiveTiles.Where(c =>Regex.IsMatch(c.NavigationUri.OriginalString,@"/MainPage\.xaml\?city=(?<citynum>\d+)")).ToList();
            // Only the first pinned city tile receives the image; the others are not touched, and
            // with none pinned nothing is updated.
            var mainTile = tiles.FirstOrDefault();
                var appTileData = new StandardTileData
                {
                    BackBackgroundImage = new Uri("isostore:/" + filename, UriKind.Absolute)
                };
                if (mainTile != null) mainTile.Update(appTileData);


        }



    }
}
