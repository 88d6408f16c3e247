/*
 * Names live tile sizes with their pixel dimensions, plus None.
 */
using System.Windows;

namespace Weather.Mobile.Tile
{
    public enum TileSize
    {
        Small_159x159,
        Medium_336x336,
        Wide_691x336,
        None
    }

}
