/*
 * Lists tile sizes with their pixel dimensions, plus None.
 */
namespace Weather.Mobile.Task
{
    public enum TileS
    {
        Small_159x159,
        Medium_336x336,
        Wide_691x336,
        None
    }
}
