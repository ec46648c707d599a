// Stand-in for the commercial ImageGlue 7 imaging library (not served): only the members 010's
// PImageIOImageGlue calls, doing the work with Magick.NET (PSD natively; PDF and EPS need Ghostscript).
// Installing a licence does nothing: nothing here is licensed, Magick.NET needs no key.
using System;
using System.Drawing;
using System.IO;
using ImageMagick;

namespace WebSupergoo.ImageGlue7
{
    public enum ColorSpaceType { Unspecified, RGB, CMYK }

    public static class XSettings
    {
        public static XConfig Config { get; } = new XConfig();

        public static void InstallRedistributionLicense(string license) { }
    }

    public class XConfig
    {
        /// <summary>Largest width or height, in pixels, an image may have when loaded.</summary>
        public int MaxSize { get; set; }
    }

    public class XImageLoadOptions
    {
        public enum ModuleType { Other, PDF, GIF, TIFF }
    }

    public class XColor
    {
        public XColor(Color color) { Value = color; }
        public Color Value { get; }
        public ColorSpaceType ColorSpace { get; set; } = ColorSpaceType.RGB;
    }

    public class DrawOptions
    {
        public DrawOptions(bool transparent) { Transparent = transparent; }
        /// <summary>Alpha is kept when drawing (composited over the canvas) instead of replacing it.</summary>
        public bool Transparent { get; }
        public int TiffAlphaChannel { get; set; }
    }

    public class XExport
    {
        public double HRes { get; set; }
        public double VRes { get; set; }
        public double Quality { get; set; }
        public bool UseAlpha { get; set; } = true;
        public bool Dither { get; set; } = true;
        public string Compression { get; set; }
        public ColorSpaceType ColorSpace { get; set; }
    }

    /// <summary>A loaded image with its frames (pages, layers); Frame is 1-based.</summary>
    public class XImage : IDisposable
    {
        private readonly MagickImageCollection frames;

        private XImage(MagickImageCollection frames, XImageLoadOptions.ModuleType format)
        {
            this.frames = frames;
            Format = format;
        }

        public static XImage FromStream(string type, Stream stream)
        {
            var frames = new MagickImageCollection();
            MagickFormat format;
            var settings = Enum.TryParse(type, true, out format) ? new MagickReadSettings { Format = format } : null;
            frames.Read(stream, settings);
            int max = XSettings.Config.MaxSize;
            foreach (var f in frames)
            {
                if (max > 0 && (f.Width > max || f.Height > max))
                {
                    frames.Dispose();
                    throw new InvalidOperationException($"Image size {f.Width}x{f.Height} exceeds the maximum of {max} pixels.");
                }
            }
            return new XImage(frames, getModule(frames[0].Format));
        }

        public static XImage FromBitmap(Bitmap bitmap)
        {
            var frames = new MagickImageCollection();
            frames.Add(new ImageMagick.Factories.MagickFactory().Image.Create(bitmap));
            return new XImage(frames, getModule(frames[0].Format));
        }

        private static XImageLoadOptions.ModuleType getModule(MagickFormat format)
        {
            switch (format)
            {
                case MagickFormat.Pdf: case MagickFormat.Pdfa: return XImageLoadOptions.ModuleType.PDF;
                case MagickFormat.Gif: case MagickFormat.Gif87: return XImageLoadOptions.ModuleType.GIF;
                case MagickFormat.Tif: case MagickFormat.Tiff: case MagickFormat.Tiff64: return XImageLoadOptions.ModuleType.TIFF;
                default: return XImageLoadOptions.ModuleType.Other;
            }
        }

        internal IMagickImage<byte> Current => frames[(int)Math.Max(0, Math.Min(Frame - 1, frames.Count - 1))];

        public XImageLoadOptions.ModuleType Format { get; }
        public long FrameCount => frames.Count;
        public long Frame { get; set; } = 1;
        public int Width => (int)Current.Width;
        public int Height => (int)Current.Height;
        public double HRes => ppi(Current.Density).X;
        public double VRes => ppi(Current.Density).Y;

        public ColorSpaceType ColorSpace
        {
            get
            {
                switch (Current.ColorSpace)
                {
                    case ImageMagick.ColorSpace.CMYK: return ColorSpaceType.CMYK;
                    case ImageMagick.ColorSpace.Undefined: return ColorSpaceType.Unspecified;
                    default: return ColorSpaceType.RGB;
                }
            }
        }

        public bool HasColorProfile => Current.GetColorProfile() != null;
        public byte[] ColorProfile => Current.GetColorProfile()?.ToByteArray();

        private static Density ppi(Density density)
            => density == null ? new Density(0) : density.ChangeUnits(DensityUnit.PixelsPerInch);

        public void Dispose() => frames.Dispose();
    }

    /// <summary>A drawing surface holding one image (transparent: alpha is kept); GetAs encodes it.</summary>
    public class Canvas : IDisposable
    {
        private readonly MagickImage image;

        public Canvas(XImage image, bool transparent)
        {
            this.image = new MagickImage(image.Current);
            if (!transparent)
            {
                this.image.BackgroundColor = MagickColors.White;
                this.image.Alpha(AlphaOption.Remove);
            }
            Color = new XColor(System.Drawing.Color.Transparent) { ColorSpace = image.ColorSpace };
        }

        public Canvas(int width, int height, XColor color)
        {
            var c = color.Value;
            image = new MagickImage(MagickColor.FromRgba(c.R, c.G, c.B, c.A), (uint)width, (uint)height);
            Color = color;
        }

        public XColor Color { get; }

        /// <summary>Draws the image's current frame scaled to the whole canvas.</summary>
        public void DrawImage(XImage img, DrawOptions options) => DrawImage(img, (int)image.Width, (int)image.Height, options);

        /// <summary>Draws the image's current frame scaled to width x height at the top left corner.</summary>
        public void DrawImage(XImage img, int width, int height, DrawOptions options)
        {
            using (var source = img.Current.Clone())
            {
                if (source.ColorSpace == ImageMagick.ColorSpace.CMYK)
                    source.TransformColorSpace(ColorProfiles.SRGB);
                if (source.Width != width || source.Height != height)
                    source.Resize(new MagickGeometry((uint)width, (uint)height) { IgnoreAspectRatio = true });
                image.Composite(source, 0, 0, options.Transparent ? CompositeOperator.Over : CompositeOperator.Copy);
            }
            image.Density = img.Current.Density;
        }

        public Bitmap ToBitmap() => image.ToBitmapWithDensity();

        /// <summary>Encodes the canvas in the format named by type ("PNG", "TIFF", "PSD", "PDF", ...).</summary>
        public byte[] GetAs(string type, XExport export)
        {
            using (var output = (MagickImage)image.Clone())
            {
                if (export.HRes > 0 && export.VRes > 0)
                    output.Density = new Density(export.HRes, export.VRes, DensityUnit.PixelsPerInch);
                if (export.Quality > 0)
                    output.Quality = (uint)export.Quality;
                if (!export.UseAlpha)
                {
                    output.BackgroundColor = MagickColors.White;
                    output.Alpha(AlphaOption.Remove);
                    output.Alpha(AlphaOption.Off);
                }
                if (!export.Dither)
                    output.Quantize(new QuantizeSettings { Colors = 256, DitherMethod = DitherMethod.No });
                switch ((export.Compression ?? "").ToLowerInvariant())
                {
                    case "lzw": output.Settings.Compression = CompressionMethod.LZW; break;
                    case "deflate": output.Settings.Compression = CompressionMethod.Zip; break;
                    case "none": output.Settings.Compression = CompressionMethod.NoCompression; break;
                }
                var colorSpace = export.ColorSpace != ColorSpaceType.Unspecified ? export.ColorSpace : Color.ColorSpace;
                if (colorSpace == ColorSpaceType.CMYK && output.ColorSpace != ImageMagick.ColorSpace.CMYK)
                    output.TransformColorSpace(ColorProfiles.SRGB, ColorProfiles.CoatedFOGRA39);
                return output.ToByteArray((MagickFormat)Enum.Parse(typeof(MagickFormat), type, true));
            }
        }

        public void Dispose() => image.Dispose();
    }
}
