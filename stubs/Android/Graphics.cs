// Stand-in for Android.Graphics and Android.Media.ExifInterface: bitmaps are SkiaSharp bitmaps, decoded,
// scaled, turned and compressed by Skia; ExifInterface reads a JPEG's orientation tag from its Exif block.
using System;
using System.IO;
using SkiaSharp;

namespace Android.Graphics
{
    public sealed class Bitmap : Java.Lang.Object
    {
        SKBitmap skia;

        internal Bitmap(SKBitmap skia)
        {
            this.skia = skia;
        }

        public int Width => skia.Width;

        public int Height => skia.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter) =>
            new Bitmap(src.skia.Resize(new SKImageInfo(dstWidth, dstHeight, src.skia.ColorType, src.skia.AlphaType),
                filter ? SKFilterQuality.Medium : SKFilterQuality.None));

        /// <summary>The given part of source, drawn through m into a bitmap just as large as the result.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            // Android returns source itself when the part is the whole of an immutable bitmap and
            // m is the identity, but this stub always draws a new bitmap.
            SKMatrix matrix = m.Skia;
            SKRect part = SKRect.Create(width, height);
            SKRect bounds = matrix.MapRect(part);
            var result = new SKBitmap(new SKImageInfo((int)Math.Round(bounds.Width), (int)Math.Round(bounds.Height),
                source.skia.ColorType, source.skia.AlphaType));
            using (var canvas = new SKCanvas(result))
            using (var paint = new SKPaint { FilterQuality = filter ? SKFilterQuality.Medium : SKFilterQuality.None })
            {
                canvas.Translate(-bounds.Left, -bounds.Top);
                canvas.Concat(ref matrix);
                canvas.DrawBitmap(source.skia, SKRect.Create(x, y, width, height), part, paint);
            }
            return new Bitmap(result);
        }

        public bool Compress(CompressFormat format, int quality, Stream stream) => skia.Encode(stream, format.Skia, quality);

        public void Recycle() => skia.Dispose();

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                skia.Dispose();
        }

        public sealed class CompressFormat : Java.Lang.Object
        {
            CompressFormat(SKEncodedImageFormat skia)
            {
                Skia = skia;
            }

            public static CompressFormat Jpeg { get; } = new CompressFormat(SKEncodedImageFormat.Jpeg);

            internal SKEncodedImageFormat Skia { get; }
        }
    }

    public static class BitmapFactory
    {
        /// <summary>The file's pixels as stored (its Exif orientation is not applied), or null.</summary>
        public static Bitmap DecodeFile(string pathName)
        {
            SKBitmap skia = File.Exists(pathName) ? SKBitmap.Decode(pathName) : null;
            return skia == null ? null : new Bitmap(skia);
        }
    }

    public class Matrix : Java.Lang.Object
    {
        internal SKMatrix Skia { get; private set; } = SKMatrix.Identity;

        public bool PostRotate(float degrees)
        {
            Skia = Skia.PostConcat(SKMatrix.CreateRotationDegrees(degrees));
            return true;
        }
    }

    public struct Color
    {
        readonly uint argb;

        Color(uint argb)
        {
            this.argb = argb;
        }

        public static Color Black => new Color(0xFF000000);

        public static Color Yellow => new Color(0xFFFFFF00);
    }
}

namespace Android.Media
{
    /// <summary>
    /// Only four values are named here, while Android's enum also has Undefined (0) and the
    /// mirrored orientations (2, 4, 5, 7); GetAttributeInt still returns those as plain numbers
    /// when a file holds them.
    /// </summary>
    public enum Orientation
    {
        Normal = 1,
        Rotate180 = 3,
        Rotate90 = 6,
        Rotate270 = 8,
    }

    public class ExifInterface : Java.Lang.Object
    {
        readonly int? orientation;

        public ExifInterface(string filename)
        {
            // Only a JPEG's Exif block is read here, while Android's ExifInterface also reads
            // other image formats, which in this stub give no orientation.
            using (FileStream file = File.OpenRead(filename))
                orientation = ReadOrientation(file);
        }

        /// <summary>Knows the tag "Orientation" (0x0112 in IFD0); other tags give defaultValue.</summary>
        public int GetAttributeInt(string tag, int defaultValue) =>
            tag == "Orientation" && orientation.HasValue ? orientation.Value : defaultValue;

        // Walks the JPEG's segments up to the image data for the APP1 segment that starts "Exif\0\0", then
        // reads IFD0 of the TIFF structure in it.
        static int? ReadOrientation(Stream jpeg)
        {
            if (jpeg.ReadByte() != 0xFF || jpeg.ReadByte() != 0xD8)
                return null;
            while (jpeg.ReadByte() == 0xFF)
            {
                int marker = jpeg.ReadByte();
                while (marker == 0xFF)
                    marker = jpeg.ReadByte();
                if (marker < 0 || marker == 0xD9 || marker == 0xDA)
                    return null;
                int length = (jpeg.ReadByte() << 8 | jpeg.ReadByte()) - 2;
                if (length < 0)
                    return null;
                var segment = new byte[length];
                if (jpeg.Read(segment, 0, length) != length)
                    return null;
                if (marker == 0xE1 && length > 14 && System.Text.Encoding.ASCII.GetString(segment, 0, 6) == "Exif\0\0")
                    return ReadTiffOrientation(segment, 6);
            }
            return null;
        }

        static int? ReadTiffOrientation(byte[] data, int tiff)
        {
            bool little = data[tiff] == 'I';
            int U16(int at) => little ? data[at] | data[at + 1] << 8 : data[at] << 8 | data[at + 1];
            int U32(int at) => little ? U16(at) | U16(at + 2) << 16 : U16(at) << 16 | U16(at + 2);
            try
            {
                int ifd = tiff + U32(tiff + 4);
                for (int i = 0, count = U16(ifd); i < count; i++)
                {
                    int entry = ifd + 2 + i * 12;
                    if (U16(entry) == 0x0112)
                        return U16(entry + 8);
                }
            }
            catch (IndexOutOfRangeException)
            {
            }
            return null;
        }
    }
}
