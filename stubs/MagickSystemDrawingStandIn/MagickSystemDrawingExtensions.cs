// Stand-in for the System.Drawing bridge of Magick.NET (package Magick.NET.SystemDrawing, not served here):
// only the three extension methods 010 calls, converting between Magick images and GDI+ bitmaps.
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using ImageMagick.Factories;

namespace ImageMagick
{
    public static class MagickSystemDrawingExtensions
    {
        /// <summary>Reads a bitmap: encoded in its own format when it has one GDI+ can write, else as PNG (keeps alpha); the bitmap's resolution becomes the density.</summary>
        public static IMagickImage<byte> Create(this IMagickImageFactory<byte> self, Bitmap bitmap)
        {
            var format = bitmap.RawFormat;
            if (!format.Equals(ImageFormat.Bmp) && !format.Equals(ImageFormat.Gif) && !format.Equals(ImageFormat.Jpeg) && !format.Equals(ImageFormat.Tiff))
                format = ImageFormat.Png;
            using (var memStream = new MemoryStream())
            {
                bitmap.Save(memStream, format);
                memStream.Position = 0;
                var image = self.Create(memStream);
                image.Density = new Density(bitmap.HorizontalResolution, bitmap.VerticalResolution, DensityUnit.PixelsPerInch);
                return image;
            }
        }

        /// <summary>Copies the pixels into a new bitmap (32 bpp ARGB with alpha, else 24 bpp) and sets its resolution from the density.</summary>
        public static Bitmap ToBitmapWithDensity(this IMagickImage<byte> self)
        {
            using (var image = self.Clone())
            {
                if (image.ColorSpace != ColorSpace.sRGB)
                    image.ColorSpace = ColorSpace.sRGB;
                bool hasAlpha = image.HasAlpha;
                var pixelFormat = hasAlpha ? PixelFormat.Format32bppArgb : PixelFormat.Format24bppRgb;
                string mapping = hasAlpha ? "BGRA" : "BGR";
                int width = (int)image.Width, height = (int)image.Height;
                var bitmap = new Bitmap(width, height, pixelFormat);
                var data = bitmap.LockBits(new Rectangle(0, 0, width, height), ImageLockMode.WriteOnly, pixelFormat);
                try
                {
                    using (var pixels = image.GetPixelsUnsafe())
                    {
                        for (int y = 0; y < height; y++)
                        {
                            byte[] row = pixels.ToByteArray(0, y, (uint)width, 1, mapping);
                            Marshal.Copy(row, 0, data.Scan0 + y * data.Stride, row.Length);
                        }
                    }
                }
                finally
                {
                    bitmap.UnlockBits(data);
                }
                return setDensity(bitmap, self.Density);
            }
        }

        /// <summary>Encodes in the given format and loads that as a bitmap (which keeps the stream), with the resolution from the density.</summary>
        public static Bitmap ToBitmapWithDensity(this IMagickImage<byte> self, ImageFormat imageFormat)
        {
            var memStream = new MemoryStream();
            self.Write(memStream, getFormat(imageFormat));
            memStream.Position = 0;
            return setDensity(new Bitmap(memStream), self.Density);
        }

        private static MagickFormat getFormat(ImageFormat format)
        {
            if (format.Equals(ImageFormat.Bmp) || format.Equals(ImageFormat.MemoryBmp)) return MagickFormat.Bmp3;
            if (format.Equals(ImageFormat.Gif)) return MagickFormat.Gif;
            if (format.Equals(ImageFormat.Icon)) return MagickFormat.Icon;
            if (format.Equals(ImageFormat.Jpeg)) return MagickFormat.Jpeg;
            if (format.Equals(ImageFormat.Png)) return MagickFormat.Png;
            if (format.Equals(ImageFormat.Tiff)) return MagickFormat.Tiff;
            throw new System.NotSupportedException("Unsupported image format: " + format);
        }

        private static Bitmap setDensity(Bitmap bitmap, Density density)
        {
            if (density != null && density.X > 0 && density.Y > 0)
            {
                var ppi = density.ChangeUnits(DensityUnit.PixelsPerInch);
                bitmap.SetResolution((float)ppi.X, (float)ppi.Y);
            }
            return bitmap;
        }
    }
}
