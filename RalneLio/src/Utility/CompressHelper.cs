/*
 * Decompresses the service's GZip replies (after DecStr.decrypt).
 */
using System.IO;
using System.IO.Compression;

namespace RalneLio.Utility
{
    public class CompressHelper
    {
        public static byte[] DeCompress(byte[] data)
        {
            // Disposing the GZip stream also disposes the memory stream over the input.
            using (var input = new GZipStream(new MemoryStream(data), CompressionMode.Decompress))
            using (var output = new MemoryStream())
            {
                // Reads to the end, so the output size need not be known beforehand; input that is
                // not GZip throws here.
                input.CopyTo(output);
                return output.ToArray();
            }
        }
    }
}
