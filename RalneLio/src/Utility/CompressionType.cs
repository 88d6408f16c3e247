/*
 * Names three compression formats, GZip, BZip2 and Zip, as selectable options.
 */
namespace RalneLio.Utility
{
    public enum CompressionType
    {
        GZip,
        BZip2,
        Zip
    }
}
