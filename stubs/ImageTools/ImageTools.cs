// Stand-in for ImageTools (.NET Image Tools for Silverlight), the members the app calls: an image
// taken from a WriteableBitmap or an element, written to a stream by the encoder registered for
// the file's extension; the PNG encoder writes a real PNG of the image's size and pixels. GIF
// decoding and the animated image control only keep what is set: no image is decoded or shown.
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using ImageTools.IO;

namespace ImageTools
{
    /// <summary>An image of a size, with its premultiplied ARGB pixels, row by row.</summary>
    public class ExtendedImage
    {
        readonly List<ImageFrame> frames = new List<ImageFrame>();
        internal int Width, Height;
        internal int[] Pixels;

        /// <summary>The further frames of an animated image.</summary>
        public IList<ImageFrame> Frames { get { return frames; } }

        /// <summary>Where the image is loaded from (kept, not loaded here).</summary>
        public Uri UriSource { get; set; }
    }

    /// <summary>One further frame of an animated image.</summary>
    public class ImageFrame
    {
    }

    public static class ImageExtensions
    {
        public static ExtendedImage ToImage(this WriteableBitmap bitmap)
        {
            return new ExtendedImage { Width = bitmap.PixelWidth, Height = bitmap.PixelHeight, Pixels = (int[])bitmap.Pixels.Clone() };
        }

        /// <summary>The element drawn at its size into a WriteableBitmap.</summary>
        public static ExtendedImage ToImage(this UIElement element)
        {
            return new WriteableBitmap(element, null).ToImage();
        }

        /// <summary>Writes the image with the encoder registered for the file name's extension.</summary>
        public static void WriteToStream(this ExtendedImage image, Stream stream, string fileName)
        {
            var encoder = Encoders.Find(Path.GetExtension(fileName));
            if (encoder == null)
                throw new InvalidOperationException("No encoder is registered for " + fileName);
            encoder.Encode(image, stream);
        }
    }
}

namespace ImageTools.IO
{
    public interface IImageEncoder
    {
        /// <summary>The file extension written, without the dot.</summary>
        string Extension { get; }

        void Encode(ExtendedImage image, Stream stream);
    }

    public static class Encoders
    {
        static readonly List<IImageEncoder> encoders = new List<IImageEncoder>();

        public static void AddEncoder<TEncoder>() where TEncoder : IImageEncoder, new()
        {
            lock (encoders)
                if (!encoders.Any(e => e is TEncoder))
                    encoders.Add(new TEncoder());
        }

        internal static IImageEncoder Find(string extension)
        {
            lock (encoders)
                return encoders.FirstOrDefault(e => string.Equals("." + e.Extension, extension, StringComparison.OrdinalIgnoreCase));
        }
    }

    public static class Decoders
    {
        /// <summary>Nothing is decoded here, so a decoder needs no keeping.</summary>
        public static void AddDecoder<TDecoder>() where TDecoder : new()
        {
        }
    }
}

namespace ImageTools.IO.Gif
{
    public class GifDecoder
    {
    }
}

namespace ImageTools.IO.Png
{
    /// <summary>Writes 8-bit RGBA PNGs: signature, IHDR, one zlib-compressed IDAT and IEND.</summary>
    public class PngEncoder : IImageEncoder
    {
        public string Extension { get { return "png"; } }

        public void Encode(ExtendedImage image, Stream stream)
        {
            stream.Write(new byte[] { 137, 80, 78, 71, 13, 10, 26, 10 }, 0, 8);
            var header = new byte[13];
            BigEndian(header, 0, (uint)image.Width);
            BigEndian(header, 4, (uint)image.Height);
            header[8] = 8;
            header[9] = 6;
            Chunk(stream, "IHDR", header);
            var data = new MemoryStream();
            using (var zlib = new ZLibStream(data, CompressionLevel.Optimal, true))
            {
                var row = new byte[1 + 4 * image.Width];
                for (int y = 0; y < image.Height; y++)
                {
                    for (int x = 0; x < image.Width; x++)
                    {
                        int argb = image.Pixels[y * image.Width + x];
                        int a = (argb >> 24) & 255;
                        for (int c = 0; c < 3; c++)
                            row[1 + 4 * x + c] = (byte)(a == 0 ? 0 : Math.Min(255, ((argb >> (16 - 8 * c)) & 255) * 255 / a));
                        row[4 + 4 * x] = (byte)a;
                    }
                    zlib.Write(row, 0, row.Length);
                }
            }
            Chunk(stream, "IDAT", data.ToArray());
            Chunk(stream, "IEND", new byte[0]);
        }

        static void BigEndian(byte[] buffer, int offset, uint value)
        {
            for (int i = 0; i < 4; i++)
                buffer[offset + i] = (byte)(value >> (24 - 8 * i));
        }

        static void Chunk(Stream stream, string type, byte[] data)
        {
            var bytes = new byte[12 + data.Length];
            BigEndian(bytes, 0, (uint)data.Length);
            for (int i = 0; i < 4; i++)
                bytes[4 + i] = (byte)type[i];
            Array.Copy(data, 0, bytes, 8, data.Length);
            uint crc = 0xFFFFFFFF;
            for (int i = 4; i < 8 + data.Length; i++)
            {
                crc ^= bytes[i];
                for (int k = 0; k < 8; k++)
                    crc = (crc >> 1) ^ (0xEDB88320 & (0 - (crc & 1)));
            }
            BigEndian(bytes, 8 + data.Length, ~crc);
            stream.Write(bytes, 0, bytes.Length);
        }
    }
}

namespace ImageTools.Controls
{
    /// <summary>Shows an (animated) image; here it keeps its source.</summary>
    public class AnimatedImage : Control
    {
        public ExtendedImage Source { get { return Get<ExtendedImage>(); } set { Set(value); } }
    }
}
