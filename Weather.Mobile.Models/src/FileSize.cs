/*
 * Size choice whose ordinal (L=0, M=1, S=2) indexes a '|'-separated path list.
 */
namespace Weather.Mobile.Models
{
    public enum FileSize
    {
        L,
        M,
        S
    }
}
