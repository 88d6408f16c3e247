/*
 * Wraps the phone's ShellTile API to update or delete start-screen tiles. The application's own
 * tile is taken as the first entry of ShellTile.ActiveTiles, while a pinned city tile is found by
 * comparing each tile's NavigationUri string exactly with the one given. The plain methods send
 * StandardTileData with the badge count forced to zero, and the methods in the flip region send
 * FlipTileData, which also carries the wide and small images. Lookups by URI do nothing when the
 * URI is empty or no pinned tile matches.
 */
using System;
using System.Linq;
using Microsoft.Phone.Shell;
using System.Windows;

namespace Weather.Mobile.Tiles
{
    public class TileHelper
    {
         /// <summary>
         /// Refreshes the application tile with a front title and image plus a back title, text and
         /// image; a null or empty image name becomes a null URI instead of being parsed, and any
         /// other name must be a relative path.
         /// </summary>
         public static void UpdateApplicationTile(string ftitle, string fImage, string sTitle, string sContent, string sImage)
        {
            var tile = ShellTile.ActiveTiles.First();
            if (tile != null)
            {
                StandardTileData tileData = new StandardTileData()
                {
                    Title = ftitle,
                    BackgroundImage = string.IsNullOrEmpty(fImage) ? null : new Uri(fImage, UriKind.Relative),
                    Count = 0,
                    BackTitle = sTitle,
                    BackBackgroundImage = string.IsNullOrEmpty(sImage) ? null : new Uri(sImage, UriKind.Relative),
                    BackContent = sContent
                };
                tile.Update(tileData);
            }
        }
        /// <summary>
        /// Calls Delete on the first active tile, which is the application tile.
        /// </summary>
        public static void DeleteApplicationTile()
        {
            var tile = ShellTile.ActiveTiles.First();
            tile.Delete();
        }

        /// <summary>
        /// Finds a pinned tile by its navigation string and sends it two-sided data; returns
        /// without effect when the string is empty or no pinned tile has that exact URI.
        /// </summary>
        public static void UpdateSecondaryTile(string navigationUri, string ftitle, string fImage, string sTitle, string sContent, string sImage)
        {
            if (string.IsNullOrEmpty(navigationUri))
            {
                return;
            }
            // Matching is on the full string, query included, so "/Page.xaml?city=101" does not
            // match a tile pinned with "/Page.xaml?city=102".
            var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString() == navigationUri);
                StandardTileData tileData = new StandardTileData()
                {                  
                    Title = ftitle,
                    BackgroundImage = new Uri( fImage,UriKind.RelativeOrAbsolute),
                    Count=0,
                    BackTitle = sTitle,
                    BackBackgroundImage =  new Uri(sImage,UriKind.RelativeOrAbsolute),
                    BackContent = sContent
                };
                if (tile == null)
                {
                    return;
                }
                tile.Update(tileData);
        }

        /// <summary>
        /// 检查一个Tile是否存在
        /// </summary>
        /// <param name="navigationUri"></param>
        /// <returns></returns>
        public static ShellTile GetTile(string navigationUri)
        {
            if (string.IsNullOrEmpty(navigationUri))
            {
                return null;
            }
            // Returns null both for an empty URI and when no pinned tile matches, so callers test
            // the result before handing it to the overloads that take a ShellTile.
            return ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString() == navigationUri);
        }
        /// <summary>
        /// Applies two-sided data to a tile the caller already holds, such as one from GetTile; the
        /// tile must be non-null, and both image names must be non-null relative paths because they
        /// are always turned into Uri objects.
        /// </summary>
        public static void UpdateSecondaryTile(ShellTile tile, string newfTitle, string newfImage,string newsTitle, string newsContent, string newsImage)
        {
                StandardTileData tileData = new StandardTileData()
                {
                    Title = newfTitle,
                    BackgroundImage = new Uri(newfImage, UriKind.Relative),
                    Count = 0,
                    BackTitle = newsTitle,
                    BackBackgroundImage = new Uri(newsImage, UriKind.Relative),
                    BackContent = newsContent
                };

                tile.Update(tileData);
        }

        /// <summary>
        /// 删除二级Tile
        /// </summary>
        /// <param name="navigationUri"></param>
        /// <returns></returns>
        public static void DeleteSecondaryTile(string navigationUri)
        {
            if (string.IsNullOrEmpty(navigationUri))
            {
                return;
            }
            // Deletion is skipped when nothing matches, so calling this for a city that is not
            // pinned has no effect.
            var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString() == navigationUri);
            if (tile != null)
            {
                tile.Delete();
            }
        }

        #region 翻转磁贴

        //设置首磁贴
        public static void SetPrimaryTileFlip(
            string title,
            string backTitle,
            string backContent,
            string wideBackContent,
            int count,
            Uri smallBackgroundImage,
            Uri backgroundImage,
            Uri backBackgroundImage,
            Uri wideBackgroundImage,
            Uri wideBackBackgroundImage
            )
        {
            // An empty title leaves the application tile unchanged, so this flip update needs a
            // title even though the secondary flip methods accept an empty one.
            if (string.IsNullOrEmpty(title))
            {
                return;
            }

            var tile = ShellTile.ActiveTiles.First();
            if (tile != null)
            {
                // Every property is copied straight from the arguments, so the caller decides
                // which faces and sizes get images and text, and Count is passed through instead
                // of being zeroed.
                FlipTileData tileData = new FlipTileData()
                {
                    Title = title,
                    BackTitle = backTitle,
                    BackContent = backContent,
                    WideBackContent = wideBackContent,
                    Count = count,
                    SmallBackgroundImage = smallBackgroundImage, //最小的背景图片
                    BackgroundImage = backgroundImage,
                    BackBackgroundImage = backBackgroundImage,
                    WideBackgroundImage = wideBackgroundImage,
                    WideBackBackgroundImage = wideBackBackgroundImage
                };
                tile.Update(tileData);
            }
        }

        /// <summary>
        /// Same lookup rules as the two-sided secondary update: an empty URI or no exact match
        /// leaves every tile unchanged. TileToImage calls this with an empty title, the city name
        /// as back title and the rendered medium and wide images as front images.
        /// </summary>
        public static void UpdateSecondaryTileFlip(
            string navigationUri,
            string title,
            string backTitle,
            string backContent,
            string wideBackContent,
            int count,
            Uri smallBackgroundImage,
            Uri backgroundImage,
            Uri backBackgroundImage,
            Uri wideBackgroundImage,
            Uri wideBackBackgroundImage
            )
        {
            if (string.IsNullOrEmpty(navigationUri))
            {
                return;
            }
            var tile = ShellTile.ActiveTiles.FirstOrDefault(x => x.NavigationUri.ToString() == navigationUri);
            FlipTileData tileData = new FlipTileData()
                {
                    Title = title,
                    BackTitle = backTitle,
                    BackContent = backContent,
                    WideBackContent = wideBackContent,
                    Count = count,
                    SmallBackgroundImage = smallBackgroundImage, //最小的背景图片
                    BackgroundImage = backgroundImage,
                    BackBackgroundImage = backBackgroundImage,
                    WideBackgroundImage = wideBackgroundImage,
                    WideBackBackgroundImage = wideBackBackgroundImage
                };
                if (tile == null)
                {
                    return;
                }
                tile.Update(tileData);
            tileData = null;
        }

        /// <summary>
        /// Flip update for a tile the caller already holds; curTile is used without a null check,
        /// so it must come from a successful lookup such as GetTile.
        /// </summary>
        public static void SetSecondaryTileFlip(
              ShellTile curTile,
          string title,
            string backTitle,
            string backContent,
            string wideBackContent,
            int count,
            Uri smallBackgroundImage,
            Uri backgroundImage,
            Uri backBackgroundImage,
            Uri wideBackgroundImage,
            Uri wideBackBackgroundImage
            )
        {

            FlipTileData tileData = new FlipTileData()
                {
                    Title = title,
                    BackTitle = backTitle,
                    BackContent = backContent,
                    WideBackContent = wideBackContent,
                    Count = count,
                    SmallBackgroundImage = smallBackgroundImage, //最小的背景图片
                    BackgroundImage = backgroundImage,
                    BackBackgroundImage = backBackgroundImage,
                    WideBackgroundImage = wideBackgroundImage,
                    WideBackBackgroundImage = wideBackBackgroundImage
                };
                curTile.Update(tileData);
        }

        #endregion

        
    }
}
