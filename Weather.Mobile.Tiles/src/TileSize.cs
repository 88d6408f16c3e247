/*
 * Tile sizes whose names spell the pixel dimensions TileRender parses.
 */
namespace Weather.Mobile.Tiles
{
    public enum TileSize
    {
        Small_159x159,
        Medium_336x336,
        Wide_691x336,
        None
    }
}
