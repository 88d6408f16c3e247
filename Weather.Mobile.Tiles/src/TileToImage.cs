/*
 * Produces flip-tile content for one city's weather. Both methods build one BaseTileControl from
 * the city number, name and weather, render it through a medium and a wide template into
 * "<cityNum>_Medium_Tile.png" and "<cityNum>_Wide_Tile.png", and read back text from that control.
 * UpdateDetialsTile sends the result to the pinned tile with the given navigation URI, while
 * GetDetialFlipTileData returns the FlipTileData for the caller to apply.
 */
using System;
using Microsoft.Phone.Shell;
using Weather.Mobile.Tiles.Controls.Tile;
namespace Weather.Mobile.Tiles
{
    public class TileToImage
    {
        /// <summary>
        /// 更新翻转二级磁贴
        /// </summary>
        /// <param name="cityNum"></param>
        public void UpdateDetialsTile(string nav,string cityNum, string cityName, Weather.Mobile.Tiles.Models.Weather w)
        {
            // One control feeds both templates, so the medium and wide images show the same data.
            BaseTileControl _baseControl = new BaseTileControl(cityNum, cityName,w);

            MediumTileTemplate _mediumTile = new MediumTileTemplate(_baseControl);
            Uri _mediumImgPath = TileRender.RenderTileTemplate(_mediumTile, string.Format("{0}_Medium_Tile.png", cityNum), TileSize.Medium_336x336);
            _mediumTile = null;
            // Forces a collection after the medium render so its memory can be reclaimed before
            // the wide template is built.
            GC.Collect();

            WideTileTemplate _wideTile = new WideTileTemplate(_baseControl);
            Uri _wideImgPath = TileRender.RenderTileTemplate(_wideTile, string.Format("{0}_Wide_Tile.png", cityNum), TileSize.Wide_691x336);
            _wideTile = null;

            // The foreground image is released only after both renders, since both templates draw
            // from this control.
            _baseControl.ForegroundImage = null;
            w = null;
            GC.Collect();


            // Only the medium and wide front images are set; the small and back images stay null.
            TileHelper.UpdateSecondaryTileFlip(nav, "", cityName, _baseControl.GetMediumBackContent(), _baseControl.GetWideBackContent(), 0, null, _mediumImgPath, null, _wideImgPath, null);

            _baseControl = null;
        }
        public FlipTileData GetDetialFlipTileData(string cityNum, string cityName, Weather.Mobile.Tiles.Models.Weather w)
        {
            BaseTileControl _baseControl = new BaseTileControl(cityNum, cityName, w);

            MediumTileTemplate _mediumTile = new MediumTileTemplate(_baseControl);
            Uri _mediumImgPath = TileRender.RenderTileTemplate(_mediumTile, string.Format("{0}_Medium_Tile.png", cityNum), TileSize.Medium_336x336);
            _mediumTile = null;
            GC.Collect();

            WideTileTemplate _wideTile = new WideTileTemplate(_baseControl);
            Uri _wideImgPath = TileRender.RenderTileTemplate(_wideTile, string.Format("{0}_Wide_Tile.png", cityNum), TileSize.Wide_691x336);
            _wideTile = null;
            _baseControl.ForegroundImage = null;
            w = null;
            GC.Collect();

            return new FlipTileData()
                {
                    Title = "",
                    BackTitle = cityName,
                    BackContent = _baseControl.GetMediumBackContent(),
                    WideBackContent = _baseControl.GetWideBackContent(),
                    Count = 0,
                    SmallBackgroundImage = null, //最小的背景图片
                    BackgroundImage = _mediumImgPath,
                    BackBackgroundImage = null,
                    WideBackgroundImage = _wideImgPath,
                    WideBackBackgroundImage = null
                };
        }
    }
}
